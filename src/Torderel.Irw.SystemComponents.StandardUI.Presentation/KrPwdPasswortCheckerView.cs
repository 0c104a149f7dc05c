/*
 * Modal password dialog: the user types a password, and the button checks it with
 * KrPwdPasswortCheck and, on success, hands it to the controller, which publishes it. A failed
 * check locks the text box, shows the invalid message and turns the button into an exit button.
 * The next click then forwards the same text without checking it again. Window size, title and
 * modality come from the smart part infos registered in the info provider during
 * InitializeComponent.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.Extenders;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Forms;

using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    [ActionContext( "View" )]
    [SmartPart( "Torderel.Irw.SystemComponents.StandardUI.InternalShares.KrPwdPasswortCheckerSmartPart" )]
    
    public class KrPwdPasswortCheckerView : UserControlBase, ISmartPartInfoProvider
    {
        /// <summary>
        /// Set after the first failed check and never reset, so from then on the button forwards
        /// instead of checking.
        /// </summary>
        private bool bErrorInput = false;

        private KrPwdPasswortCheckerController controller;
        private System.EventHandler bw;

        private IContainer components;
        private SmartPartInfo smartPartInfo1;
        private Label label2;
        private Label labelUngueltigMessage;
        private WindowSmartPartInfo windowSmartPartInfo1;
        private TableLayoutPanel tableLayoutPanel1;
        private Button button1;
        private TextBox textBox1;
        private SmartPartInfoProvider infoProvider;


        public KrPwdPasswortCheckerView()
        {
            Tracer.Information(TraceCategories.Default, "GesellschafterZuordnungChangePasswortAbfrageView: ctor");
            InitializeComponent();
        }

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Controller

        /// <summary>
        /// The builder creates a new controller here, and it must be set before the button is
        /// clicked.
        /// </summary>
        [CreateNew()]

        public KrPwdPasswortCheckerController Controller
        {
            get { return this.controller; }
            set { this.controller = value; }
        }

        #endregion

        #region ISmartPartInfoProvider Members
        /// <summary>
        /// Returns whichever of the two registered infos matches the requested type, looked up
        /// through infoProvider.
        /// </summary>
        public Torderel.Framework.PresentationModel.SmartParts.ISmartPartInfo GetSmartPartInfo(System.Type smartPartInfoType)
        {
            return (Torderel.Framework.PresentationModel.SmartParts.ISmartPartInfo)
              this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        public event System.EventHandler RefreshSmartPartInfo
        {
            // Handlers are kept in bw by combining delegates.
            add { this.bw = (System.EventHandler)System.Delegate.Combine(this.bw, value); }
            remove { this.bw = (System.EventHandler)System.Delegate.Remove(this.bw, value); }
        }

        private void FireRefreshSmartPartInfo()
        {
            System.EventHandler handler = this.bw;
            if (handler != null)
                handler(this, System.EventArgs.Empty);
        }
        #endregion

        #region Tokelement Verhalten

        private void button1_Click(object sender, EventArgs e)
        {
            String tempPwd = textBox1.Text;
            // A click after a failure skips the check and sends the text that was rejected.
            if (bErrorInput == true || KrPwdPasswortCheck.PasswordValid(tempPwd))
            {
                // Aktion durchgeführt
                this.Controller.OnPasswortBeendenClicked(tempPwd);
            }
            else
            {
                // Passwort wird falsch eingegeben, hänge keinen Event ab, geschweigedenn change den Knopf,
                // dadurch wird das Passwort ungültig!
                textBox1.Enabled = false;
                // The message label sits in table row 2, spans all three columns and stays hidden
                // until this point.
                labelUngueltigMessage.Visible = true;
                button1.Text = "Beenden";
                bErrorInput = true;
            }
        }

        #endregion

        /// <summary>
        /// Builds the layout table with rows of 45, 5, 30, 5 and auto height: the password label
        /// and box go in row 0, the message in row 2 and the button in row 4. AcceptButton makes
        /// Enter click the button, and the window is fixed at 270 by 167.
        /// </summary>
        private void InitializeComponent()
        {
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.windowSmartPartInfo1 = new WindowSmartPartInfo();
            this.button1 = new Button();
            this.label2 = new Label();
            this.labelUngueltigMessage = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.textBox1 = new TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "";
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // windowSmartPartInfo1
            // 
            this.windowSmartPartInfo1.AcceptButton = this.button1;
            this.windowSmartPartInfo1.BorderStyle = FormBorderStyle.Fixed3D;
            this.windowSmartPartInfo1.CancelButton = null;
            ((SmartPartInfo)this.windowSmartPartInfo1).Description = "";
            this.windowSmartPartInfo1.MaximizeBox = false;
            this.windowSmartPartInfo1.MaximumSize = new Size(270, 167);
            this.windowSmartPartInfo1.MinimumSize = new Size(270, 167);
            this.windowSmartPartInfo1.Modal = true;
            this.windowSmartPartInfo1.Size = new Size(236, 167);
            this.windowSmartPartInfo1.StartPosition = FormStartPosition.CenterScreen;
            ((SmartPartInfo)this.windowSmartPartInfo1).Title = "Passworteingabe";
            this.infoProvider.Items.Add(this.windowSmartPartInfo1);
            // 
            // button1
            // 
            this.button1.Anchor = AnchorStyles.None;
            this.button1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.button1, 3);
            this.button1.Location = new Point(70, 100);
            this.button1.Margin = new Padding(0, 0, 0, 25);
            this.button1.Name = "button1";
            this.button1.Size = new Size(130, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Passwort übernehmen";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.None;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 16);
            this.label2.Name = "label2";
            this.label2.Size = new Size(53, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Passwort:";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelUngueltigMessage
            // 
            this.labelUngueltigMessage.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.labelUngueltigMessage, 3);
            this.labelUngueltigMessage.Dock = DockStyle.Fill;
            this.labelUngueltigMessage.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelUngueltigMessage.Location = new Point(3, 50);
            this.labelUngueltigMessage.Name = "labelUngueltigMessage";
            this.labelUngueltigMessage.Size = new Size(264, 30);
            this.labelUngueltigMessage.TabIndex = 4;
            this.labelUngueltigMessage.Text = "Passwort ungültig";
            this.labelUngueltigMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.labelUngueltigMessage.Visible = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 5F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.labelUngueltigMessage, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.button1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBox1, 2, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.MinimumSize = new Size(230, 148);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(270, 163);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // textBox1
            // 
            this.textBox1.Anchor = AnchorStyles.None;
            this.textBox1.Location = new Point(104, 12);
            this.textBox1.Name = "textBox1";
            this.textBox1.PasswordChar = '*';
            this.textBox1.Size = new Size(126, 20);
            this.textBox1.TabIndex = 2;
            // 
            // KrPwdPasswortCheckerView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "KrPwdPasswortCheckerView";
            this.Size = new Size(270, 163);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
