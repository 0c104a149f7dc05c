/*
 * Provides the user control that hosts an XmlPropertyView for report properties and publishes its
 * own smart part info. The constructor builds the designer parts first and then creates the
 * XmlPropertyView as a child, so NodeListe and the info provider work only after construction.
 * Node lists given to NodeListe pass straight through to that child, and the IPropertyView work
 * item maps onto the inherited WorkItem.
 */
using System;
using System.Xml.XPath;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Torderel.Framework.ActionModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    [ActionContext("View")]
    [SmartPart("Torderel.Irw.SystemComponents.Reports.PropertyView")]
    public class PropertyView : UserControlBase, ISmartPartInfoProvider, IPropertyView
    {
        private PropertyController controller;
        private IContainer components;

        public PropertyView()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so these values replace the description set there;
            // this is the same object that infoProvider holds.
            this.smartPartInfo1.Description = "Desc 1";
            this.smartPartInfo1.Title = "title 1";

            this.m_XmlPropertyView = new Torderel.Irw.SystemComponents.Reports.Presentation.XmlPropertyView();
            // Setting Parent adds the child to this control's Controls collection;
            // UIElementCreator finds such a container by walking Parent links up to a type whose
            // full name ends in ".XmlPropertyView".
            this.m_XmlPropertyView.Parent = this;
            this.MinimumSize = new System.Drawing.Size(10, 10);
            this.AutoSize = true;
            // Lets the view size itself to its content, never below the 10 by 10 minimum set
            // above.
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Text = "PropertyView";
        }

        [CreateNew]
        public PropertyController Controller
        {
            set { controller = value; }
            get { return controller; }
        }

        #region ISmartPartInfoProvider Members

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Answers from infoProvider, which holds only smartPartInfo1 after
            // InitializeComponent.
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        public event EventHandler RefreshSmartPartInfo;

        private void FireRefreshSmartPartInfo()
        {
            // Copies the delegate first, so a handler removed between the null check and the call
            // cannot leave a null to invoke.
            EventHandler eventHandler = this.RefreshSmartPartInfo;
            if (eventHandler != null)
                eventHandler(this, EventArgs.Empty);
        }

        #endregion

        private Torderel.Irw.SystemComponents.Reports.Presentation.XmlPropertyView m_XmlPropertyView;
        public XPathNodeIterator NodeListe
        {
            get { return m_XmlPropertyView.ElementList; }
            set { m_XmlPropertyView.ElementList = value; }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "Desc Prop1";
            this.smartPartInfo1.Title = "title 1";
            // 
            // infoProvider
            // 
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // PropertyView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PropertyView";
            this.Size = new System.Drawing.Size(192, 148);
            this.ResumeLayout(false);

        }
        #endregion

        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

        UIWorkItem IPropertyView.WorkItem
        {
            get
            {
                return this.WorkItem;
            }
            set
            {
                this.WorkItem = value;
            }
        }
    }
}
