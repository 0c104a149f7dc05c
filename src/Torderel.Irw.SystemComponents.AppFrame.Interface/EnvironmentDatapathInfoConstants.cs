namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using System;
    using System.CodeDom.Compiler;
    using Torderel.Irw.Kernel;

    /// <summary>
    /// Defines the properties and values of the IEnvironmentDatapathInfo.
    /// </summary>    
    [GeneratedCode("Cockpit", "")]
    public struct EnvironmentDatapathInfoConstants
    {
        /// <summary>What object type is this ('EnvironmentDatapathInfo')?</summary>
        public const string TypeName = "EnvironmentDatapathInfo";
        
        #region Property Definitions
        /// <summary>
        /// Defines the base property name strings.
        /// </summary>
        public struct Properties 
        {
            public const string Datapath = "Datapath";
            public const string DatapathDnc = "DatapathDnc";
            public const string DatapathDescription = "DatapathDescription";
            public const string ComponentID = "ComponentID";
            public const string DataCategory = "DataCategory";
            public const string MachineName = "MachineName";
            public const string IsVisible = "IsVisible";
            public const string IsAvailable = "IsAvailable";
            public const string IsRemoteDirectory = "IsRemoteDirectory";
            public const string IsInstallDirectory = "IsInstallDirectory";
            public const string DatapathId = "DatapathId";
        }
        
        /// <summary>
        /// Defines the indexes of the property names.
        /// It is equivalent to the indexes used in the array of the internal DataObject.
        /// </summary>
        public enum PropertiesEnum
        {
            Datapath = 0,
            DatapathDnc = 1,
            DatapathDescription = 2,
            ComponentID = 3,
            DataCategory = 4,
            MachineName = 5,
            IsVisible = 6,
            IsAvailable = 7,
            IsRemoteDirectory = 8,
            IsInstallDirectory = 9,
            DatapathId = 10,
        }
        
        /// <summary>
        /// Defines the indexes of the property names.
        /// It is equivalent to the indexes used in the array of the internal DataObject.
        /// </summary>
        public struct PropertiesInt
        {
            public const int Datapath = (int) PropertiesEnum.Datapath;
            public const int DatapathDnc = (int) PropertiesEnum.DatapathDnc;
            public const int DatapathDescription = (int) PropertiesEnum.DatapathDescription;
            public const int ComponentID = (int) PropertiesEnum.ComponentID;
            public const int DataCategory = (int) PropertiesEnum.DataCategory;
            public const int MachineName = (int) PropertiesEnum.MachineName;
            public const int IsVisible = (int) PropertiesEnum.IsVisible;
            public const int IsAvailable = (int) PropertiesEnum.IsAvailable;
            public const int IsRemoteDirectory = (int) PropertiesEnum.IsRemoteDirectory;
            public const int IsInstallDirectory = (int) PropertiesEnum.IsInstallDirectory;
            public const int DatapathId = (int) PropertiesEnum.DatapathId;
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
                case PropertiesInt.Datapath:
                    return Properties.Datapath;
                case PropertiesInt.DatapathDnc:
                    return Properties.DatapathDnc;
                case PropertiesInt.DatapathDescription:
                    return Properties.DatapathDescription;
                case PropertiesInt.ComponentID:
                    return Properties.ComponentID;
                case PropertiesInt.DataCategory:
                    return Properties.DataCategory;
                case PropertiesInt.MachineName:
                    return Properties.MachineName;
                case PropertiesInt.IsVisible:
                    return Properties.IsVisible;
                case PropertiesInt.IsAvailable:
                    return Properties.IsAvailable;
                case PropertiesInt.IsRemoteDirectory:
                    return Properties.IsRemoteDirectory;
                case PropertiesInt.IsInstallDirectory:
                    return Properties.IsInstallDirectory;
                case PropertiesInt.DatapathId:
                    return Properties.DatapathId;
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
                case Properties.Datapath:
                    return ((int)PropertiesEnum.Datapath);
                case Properties.DatapathDnc:
                    return ((int)PropertiesEnum.DatapathDnc);
                case Properties.DatapathDescription:
                    return ((int)PropertiesEnum.DatapathDescription);
                case Properties.ComponentID:
                    return ((int)PropertiesEnum.ComponentID);
                case Properties.DataCategory:
                    return ((int)PropertiesEnum.DataCategory);
                case Properties.MachineName:
                    return ((int)PropertiesEnum.MachineName);
                case Properties.IsVisible:
                    return ((int)PropertiesEnum.IsVisible);
                case Properties.IsAvailable:
                    return ((int)PropertiesEnum.IsAvailable);
                case Properties.IsRemoteDirectory:
                    return ((int)PropertiesEnum.IsRemoteDirectory);
                case Properties.IsInstallDirectory:
                    return ((int)PropertiesEnum.IsInstallDirectory);
                case Properties.DatapathId:
                    return ((int)PropertiesEnum.DatapathId);
            }
            return -1;
        }
        
        #endregion
    }
}
