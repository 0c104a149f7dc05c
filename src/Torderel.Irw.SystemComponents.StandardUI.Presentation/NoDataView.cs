/*
 * Placeholder view shown when a grid has no data: a picture and a text label, which starts with
 * the NoDataExists resource text. Once the control is created, it asks the presentation manager
 * for the "Grid.NoDataPrompt" presentation and takes its image and, if present, its text. It turns
 * off skinning on load and keeps itself out of the tab order.
 */
using System.Drawing;
using System.Windows.Forms;

using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Diagnostics;

using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;

using Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties;


namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{


    [TypeOptimizer]
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.NoDataSmartPart")]
    public class NoDataView : UserControlBase
    {
        private readonly IExtendedPresentationManager extendedPresentationManager;

        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox1;
        private Label label1;

        /// <summary>
        /// The injected manager is stored after InitializeComponent; it is first used when
        /// CreateControlComplete fires.
        /// </summary>
        [InjectionConstructor()]
        public NoDataView([ServiceDependency()] IExtendedPresentationManager extendedPresentationManager)
        {
            Tracer.Information(TraceCategories.Default, "NoDataView: ctor");

            this.InitializeComponent();
            this.label1.Text = Resources.NoDataExists;
            this.extendedPresentationManager = extendedPresentationManager;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void NoDataViewCreateControlComplete(object sender, System.EventArgs e)
        {
            // The lookup passes the view's current WorkItem, so the result depends on the work
            // item the view is in when the control is created.
            Torderel.Framework.PresentationModel.IPresentation presentation =  this.extendedPresentationManager.GetPresentation("Grid.NoDataPrompt", 
                "Torderel.Framework.Resources.CommonResources", this.WorkItem);
            // The image is always replaced, even by null; the text is replaced only when non-null,
            // otherwise the resource text stays.
            this.pictureBox1.Image = presentation.Image;
            if (presentation.Text != null)
                this.label1.Text = presentation.Text;
        }


        private void NoDataViewLoad(object sender, System.EventArgs e)
        {
            SkinningProhibited = true;
        }

        private void NoDataViewTabStopChanged(object sender, System.EventArgs e)
        {
            // Reasserts false whenever TabStop changes; assigning false when it is already false
            // raises no further change, so the handler does not loop.
            TabStop = false;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.pictureBox1 = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.None;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(-8, 50);
            this.label1.Name = "label1";
            this.label1.Size = new Size(223, 33);
            this.label1.TabIndex = 1;
            this.label1.TextAlign = ContentAlignment.TopCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.None;
            this.pictureBox1.Location = new Point(58, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(84, 51);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // NoDataView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Name = "NoDataView";
            this.Size = new Size(200, 103);
            this.CreateControlComplete += new System.EventHandler(this.NoDataViewCreateControlComplete);
            this.Load += new System.EventHandler(this.NoDataViewLoad);
            this.TabStopChanged += new System.EventHandler(this.NoDataViewTabStopChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
