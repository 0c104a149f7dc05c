namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using System;
    using System.CodeDom.Compiler;
    using Torderel.Irw.Kernel;

    /// <summary>
    /// Defines the properties and values of the IEnvironmentIrw.
    /// </summary>    
    [GeneratedCode("Cockpit", "")]
    public struct EnvironmentIrwConstants
    {
        /// <summary>What object type is this ('EnvironmentIrw')?</summary>
        public const string TypeName = "EnvironmentIrw";
        
        #region Property Definitions
        /// <summary>
        /// Defines the base property name strings.
        /// </summary>
        public struct Properties 
        {
            public const string ComponentID = "ComponentID";
            public const string MainVersion = "MainVersion";
            public const string CompVersion = "CompVersion";
            public const string ProductVersion = "ProductVersion";
            public const string ProductName = "ProductName";
            public const string ProgPath = "ProgPath";
            public const string ConfigPath = "ConfigPath";
            public const string LogPath = "LogPath";
            public const string CurrentDataPath = "CurrentDataPath";
            public const string CurrentImportPath = "CurrentImportPath";
            public const string CurrentExportPath = "CurrentExportPath";
            public const string CurrentDataPathId = "CurrentDataPathId";
        }
        
        /// <summary>
        /// Defines the indexes of the property names.
        /// It is equivalent to the indexes used in the array of the internal DataObject.
        /// </summary>
        public enum PropertiesEnum
        {
            ComponentID = 0,
            MainVersion = 1,
            CompVersion = 2,
            ProductVersion = 3,
            ProductName = 4,
            ProgPath = 5,
            ConfigPath = 6,
            LogPath = 7,
            CurrentDataPath = 8,
            CurrentImportPath = 9,
            CurrentExportPath = 10,
            CurrentDataPathId = 11,
        }
        
        /// <summary>
        /// Defines the indexes of the property names.
        /// It is equivalent to the indexes used in the array of the internal DataObject.
        /// </summary>
        public struct PropertiesInt
        {
            public const int ComponentID = (int) PropertiesEnum.ComponentID;
            public const int MainVersion = (int) PropertiesEnum.MainVersion;
            public const int CompVersion = (int) PropertiesEnum.CompVersion;
            public const int ProductVersion = (int) PropertiesEnum.ProductVersion;
            public const int ProductName = (int) PropertiesEnum.ProductName;
            public const int ProgPath = (int) PropertiesEnum.ProgPath;
            public const int ConfigPath = (int) PropertiesEnum.ConfigPath;
            public const int LogPath = (int) PropertiesEnum.LogPath;
            public const int CurrentDataPath = (int) PropertiesEnum.CurrentDataPath;
            public const int CurrentImportPath = (int) PropertiesEnum.CurrentImportPath;
            public const int CurrentExportPath = (int) PropertiesEnum.CurrentExportPath;
            public const int CurrentDataPathId = (int) PropertiesEnum.CurrentDataPathId;
        }
        #endregion
        
        
        #region Name - Index - Methods
        
        /// <summary>
        /// Get the name of the property for a given index
        /// </summary>
        /// <param name="propertyIndex">The property index.</param>
        /// <returns>The name of the property.</returns>
        public static string NameFromIndex(int propertyIndex)
        {
            switch (propertyIndex)
            {
                case PropertiesInt.ComponentID:
                    return Properties.ComponentID;
                case PropertiesInt.MainVersion:
                    return Properties.MainVersion;
                case PropertiesInt.CompVersion:
                    return Properties.CompVersion;
                case PropertiesInt.ProductVersion:
                    return Properties.ProductVersion;
                case PropertiesInt.ProductName:
                    return Properties.ProductName;
                case PropertiesInt.ProgPath:
                    return Properties.ProgPath;
                case PropertiesInt.ConfigPath:
                    return Properties.ConfigPath;
                case PropertiesInt.LogPath:
                    return Properties.LogPath;
                case PropertiesInt.CurrentDataPath:
                    return Properties.CurrentDataPath;
                case PropertiesInt.CurrentImportPath:
                    return Properties.CurrentImportPath;
                case PropertiesInt.CurrentExportPath:
                    return Properties.CurrentExportPath;
                case PropertiesInt.CurrentDataPathId:
                    return Properties.CurrentDataPathId;
            }
            return null;
        }
        
        /// <summary>
        /// Get the index of the property for a given name
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>The index of the property.</returns>
        public static int IndexFromName(string propertyName)
        {
            switch (propertyName)
            {
                case Properties.ComponentID:
                    return ((int)PropertiesEnum.ComponentID);
                case Properties.MainVersion:
                    return ((int)PropertiesEnum.MainVersion);
                case Properties.CompVersion:
                    return ((int)PropertiesEnum.CompVersion);
                case Properties.ProductVersion:
                    return ((int)PropertiesEnum.ProductVersion);
                case Properties.ProductName:
                    return ((int)PropertiesEnum.ProductName);
                case Properties.ProgPath:
                    return ((int)PropertiesEnum.ProgPath);
                case Properties.ConfigPath:
                    return ((int)PropertiesEnum.ConfigPath);
                case Properties.LogPath:
                    return ((int)PropertiesEnum.LogPath);
                case Properties.CurrentDataPath:
                    return ((int)PropertiesEnum.CurrentDataPath);
                case Properties.CurrentImportPath:
                    return ((int)PropertiesEnum.CurrentImportPath);
                case Properties.CurrentExportPath:
                    return ((int)PropertiesEnum.CurrentExportPath);
                case Properties.CurrentDataPathId:
                    return ((int)PropertiesEnum.CurrentDataPathId);
            }
            return -1;
        }
        
        #endregion
    }
}
