/*
 * XmlSerializer shape of a functionInfo element, also used as the item type of the functionInfos
 * array in FunctionStructSetupXml. Every value, including flags and the priority, is read as a
 * string attribute, so parsing and defaults are left to FunctionInfoSetup. Absent attributes stay
 * null.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    [XmlSerializerAssembly]
    [XmlRoot("functionInfo")]
    public sealed class FunctionInfoSetupXml
    {
        #region Properties
        [XmlAttribute("id")]
        public string Id { get; set; }
        /// <summary>
        /// The attribute name is IAMid with a lower-case d; XML attribute names are case-sensitive,
        /// so IAMId or iamid in a file is not matched and leaves the value null.
        /// </summary>
        [XmlAttribute("IAMid")]
        public string IAMId { get; set; }
        [XmlAttribute("derivate")]
        public string Derivate { get; set; }
        [XmlAttribute("license")]
        public string License { get; set; }
        /// <summary>
        /// The attribute name is navtyp, all lower case, unlike the camel-case names of the other
        /// attributes.
        /// </summary>
        [XmlAttribute("navtyp")]
        public string NavTyp { get; set; }
        [XmlAttribute("visible")]
        public string Visible { get; set; }
        [XmlAttribute("itemName")]
        public string ItemName { get; set; }
        [XmlAttribute("itemType")]
        public string ItemType { get; set; }
        [XmlAttribute("parentItem")]
        public string ParentItem { get; set; }
        [XmlAttribute("hasChild")]
        public string HasChild { get; set; }
        [XmlAttribute("beginGroup")]
        public string BeginGroup { get; set; }
        [XmlAttribute("toolItem")]
        public string ToolItem { get; set; }
        [XmlAttribute("shortcut")]
        public string Shortcut { get; set; }
        [XmlAttribute("expanded")]
        public string Expanded { get; set; }
        [XmlAttribute("openModes")]
        public string OpenModes { get; set; }
        [XmlAttribute("prio")]
        public string Prio { get; set; }
        [XmlAttribute("forceImage")]
        public string ForceImage { get; set; }
        #region Features fürs TreeCustomizing
        /// <summary>
        /// Read as text so that an absent attribute can be told apart from false; FunctionInfoSetup
        /// parses it only when it is non-empty.
        /// </summary>
        [XmlAttribute("treeCustomizable")]
        public string TreeCustomizable { get; set; }
        [XmlAttribute("treeCustomizeName")]
        public string TreeCustomizeName { get; set; }
        #endregion Features fürs TreeCustomizing
        [XmlAttribute("resourceDataHandlerRef")]
        public string ResourceDataHandlerRef { get; set; }
        #endregion Properties
    }
}
