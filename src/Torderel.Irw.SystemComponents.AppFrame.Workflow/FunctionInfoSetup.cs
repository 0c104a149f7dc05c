/*
 * Mutable configuration record for one function, filled from a FunctionInfoSetupXml object. The
 * parameterless constructor sets defaults, and the data constructor runs it first, then overwrites
 * values from the XML. Most values are copied as they are, while Expanded, OpenModes,
 * ResourceDataHandlerRef and Prio replace their defaults only when the XML value is non-empty, and
 * TreeCustomizable is parsed to bool. The values stay text here; FunctionInfo later converts Prio
 * and ForceImage.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;

    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.Diagnostics;

    using System.Globalization;

    [ConfigurationSerializable(typeof(FunctionInfoSetupXml))]
    public sealed class FunctionInfoSetup : IConfigurationSerializable
    {
        public FunctionInfoSetup()
        {
            this.ResourceDataHandlerRef = string.Empty;
            this.Prio = string.Empty;
            // OpenModes defaults to "e" and Expanded to "false"; both survive when the XML
            // attribute is missing or empty, unlike the values copied unconditionally in the data
            // constructor.
            this.OpenModes = "e";
            this.Expanded = "false";
            this.Shortcut = string.Empty;
            this.ToolItem = string.Empty;
            this.BeginGroup = string.Empty;
            this.HasChild = string.Empty;
            this.ParentItem = string.Empty;
            this.ItemType = string.Empty;
            this.Visible = string.Empty;
            this.NavTyp = string.Empty;
            this.Derivate = string.Empty;
            this.License = string.Empty;
            this.IAMId = string.Empty;
            this.Id = string.Empty;
            this.ForceImage = string.Empty;
            this.TreeCustomizable = false;
            this.TreeCustomizeName = string.Empty;
            // ItemName gets a unique default made of the class name, an underscore and a new Guid,
            // formatted with the current culture; the data constructor then overwrites it with the
            // XML value, even when that is null.
            this.ItemName = string.Format(
                CultureInfo.CurrentCulture,
                "{0}_{1}",
                this.GetType().Name,
                Guid.NewGuid());
        }

        public FunctionInfoSetup(object data)
            : this()
        {
            Guard.ArgumentNotNull(data, "data");
            if (data != null)
            {
                // Data of another type is ignored, so every default from the parameterless
                // constructor remains.
                FunctionInfoSetupXml xml = data as FunctionInfoSetupXml;
                if (xml != null)
                {
                    // These values are copied even when absent, so a missing attribute turns its
                    // default into null.
                    this.Id = xml.Id;
                    this.IAMId = xml.IAMId;
                    this.Derivate = xml.Derivate;
                    this.License = xml.License;
                    this.NavTyp = xml.NavTyp;
                    this.Visible = xml.Visible;
                    this.ItemName = xml.ItemName;
                    this.ItemType = xml.ItemType;
                    this.ParentItem = xml.ParentItem;
                    this.HasChild = xml.HasChild;
                    this.BeginGroup = xml.BeginGroup;
                    this.ToolItem = xml.ToolItem;
                    this.Shortcut = xml.Shortcut;
                    this.ForceImage = xml.ForceImage;
                    this.TreeCustomizeName = xml.TreeCustomizeName;
                    // TreeCustomizable stays false unless the attribute holds text;
                    // Convert.ToBoolean accepts True or False in any case, so a value such as "1"
                    // throws FormatException and aborts construction.
                    if (!string.IsNullOrEmpty(xml.TreeCustomizable))
                    {
                        this.TreeCustomizable = Convert.ToBoolean(xml.TreeCustomizable,
                            CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(xml.Expanded))
                    {
                        this.Expanded = xml.Expanded;
                    }
                    if (!string.IsNullOrEmpty(xml.OpenModes))
                    {
                        this.OpenModes = xml.OpenModes;
                    }
                    if (!string.IsNullOrEmpty(xml.ResourceDataHandlerRef))
                    {
                        this.ResourceDataHandlerRef = xml.ResourceDataHandlerRef;
                    }
                    // Prio is kept as text; an empty attribute leaves the empty default, which
                    // FunctionInfo reads as priority 0.
                    if (!string.IsNullOrEmpty(xml.Prio))
                    {
                        this.Prio = xml.Prio;
                    }
                }
            }
        }

        #region properties
        public string Id { get; set; }
        public string IAMId { get; set; }
        public string Derivate { get; set; }
        public string License { get; set; }
        public string NavTyp { get; set; }
        public string Visible { get; set; }
        public string ItemName { get; set; }
        public string ItemType { get; set; }
        public string ParentItem { get; set; }
        public string HasChild { get; set; }
        public string BeginGroup { get; set; }
        public string ToolItem { get; set; }
        public string Shortcut { get; set; }
        public string Expanded { get; set; }
        public string OpenModes { get; set; }
        public string Prio { get; set; }
        public string ForceImage { get; set; }
        public string ResourceDataHandlerRef { get; set; }
        #region Features fürs TreeCustomizing

        public bool TreeCustomizable { get; set; }
        public string TreeCustomizeName { get; set; }

        #endregion Features fürs TreeCustomizing
        #endregion
        #region IConfigurationSerializable Members

        object IConfigurationSerializable.GetConfigurationData()
        {
            // Returns a new empty XML object rather than this instance's values.
            return new FunctionInfoSetupXml();
        }
        #endregion
    }
}
