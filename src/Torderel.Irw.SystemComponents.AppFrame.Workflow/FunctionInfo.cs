/*
 * Runtime description of one function entry, built from a FunctionInfoSetup. The constructor
 * copies most string values unchanged and converts the text values Prio and ForceImage to int and
 * bool with invariant culture. MenuItem and ObjectExplorerItem are not set here and stay null
 * until other code assigns them. Like ComponentInfo, it is meant for a component's function list.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Serialization;

using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.ObjectExplorer;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.Windows;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    public sealed class FunctionInfo : IFunctionInfo, IKeyedObject
    {
        public FunctionInfo(FunctionInfoSetup functionInfoSetup)
        {
            if (functionInfoSetup == null)
            {
                throw new ArgumentNullException("functionInfoSetup");
            }

            this.Id = functionInfoSetup.Id;
            this.Derivate = functionInfoSetup.Derivate;
            this.License = functionInfoSetup.License;
            this.IAMId = functionInfoSetup.IAMId;
            this.NavTyp = functionInfoSetup.NavTyp;
            this.Visible = functionInfoSetup.Visible;
            this.ItemName = functionInfoSetup.ItemName;
            this.ItemType = functionInfoSetup.ItemType;
            this.ParentItem = functionInfoSetup.ParentItem;
            this.HasChild = functionInfoSetup.HasChild;
            this.BeginGroup = functionInfoSetup.BeginGroup;
            this.ToolItem = functionInfoSetup.ToolItem;
            this.Shortcut = functionInfoSetup.Shortcut;
            this.Expanded = functionInfoSetup.Expanded;
            this.OpenModes = functionInfoSetup.OpenModes;
            this.ResourceDataHandlerRef = functionInfoSetup.ResourceDataHandlerRef;
            // ForceImage starts as false before parsing, so an empty or null setup value means
            // false.
            this.ForceImage = false;
            this.TreeCustomizable = functionInfoSetup.TreeCustomizable;
            this.TreeCustomizeName = functionInfoSetup.TreeCustomizeName;
            // Prio keeps 0 when the setup value is null or empty. Example: "10" becomes 10, while
            // text such as "high" makes Convert.ToInt32 throw FormatException and a number beyond
            // the Int32 range throws OverflowException, so construction fails.
            if (!string.IsNullOrEmpty(functionInfoSetup.Prio))
            {
                this.Prio = Convert.ToInt32(functionInfoSetup.Prio, 
                    CultureInfo.InvariantCulture);
            }
            // Convert.ToBoolean accepts only True or False, in any letter case and with
            // surrounding white space; "1" or "yes" throws FormatException.
            if (!string.IsNullOrEmpty(functionInfoSetup.ForceImage))
            {
                this.ForceImage = Convert.ToBoolean(functionInfoSetup.ForceImage,
                    CultureInfo.InvariantCulture);
            }
        }


        #region properties

        /// <summary>
        /// Not set by the constructor, so it is null until assigned from outside.
        /// </summary>
        [SuppressMessage("Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ICommandBarControlTemplate MenuItem { get; set; }

        [SuppressMessage("Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public IObjectExplorerItem ObjectExplorerItem { get; set; }

        public string NavTyp { get; set; }

        /// <summary>
        /// Visible, BeginGroup, HasChild and Expanded stay text here, unlike ForceImage;
        /// FunctionInfoSetup defaults Expanded to "false" but the others to empty, so any reader
        /// has to parse them itself.
        /// </summary>
        public string Visible { get; set; }

        public string BeginGroup { get; set; }

        public string ToolItem { get; set; }

        public string Shortcut { get; set; }

        public int Prio { get; set; }

        /// <summary>
        /// Returns an empty string for every instance, as ComponentInfo.Key does.
        /// </summary>
        public string Key
        {
            get
            {
                return String.Empty;
            }
        }

        public string Id { get; set; }

        public string IAMId { get; set; }

        public string Derivate { get; set; }
        public string License { get; set; }

        public string ItemName { get; set; }

        public string ItemType { get; set; }

        public string ParentItem { get; set; }

        public string HasChild { get; set; }

        public string Expanded { get; set; }

        public bool ForceImage { get; set; }

        public string OpenModes { get; set; }

        public string ResourceDataHandlerRef { get; set; }

        #endregion
        #region Features vom TreeCustomizing

        public bool TreeCustomizable { get; set; }
        public string TreeCustomizeName { get; set; }

        #endregion Features vom TreeCustomizing
    }
}
