/*
 * Hosts the configuration window as a smart part with an apply button. On load, Init builds a
 * ConfigurationWindow from the controller's Report and places it in the first row of the table
 * layout. Clicking the button collects the window's variables as name/value tuples and passes them
 * to the controller, which publishes them to the work item. The controller is injected before the
 * view loads, or created new if none is present.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using Torderel.Framework.ObjectBuilder;
	using Torderel.Framework.PresentationModel.SmartParts;
	using Torderel.Framework.ServiceModel;
	using Torderel.Framework.WorkItemModel;
	using Torderel.Irw.Windows.Forms.ViewBinding;
	using Torderel.Framework.ActionModel;
	using Torderel.Framework.EventModel;
	using Torderel.Framework.Windows.Controls;
	using System.Collections.Generic;

	[ActionContext("View")]
	[SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ConfigToolView")]
	public class ConfigToolView : UserControlBase, ISmartPartInfoProvider
	{
		public ConfigToolView()
		{
			this.InitializeComponent();
		}

		#region Felder
		private ConfigurationWindow mConfigWin;
		/// <summary>
		/// Set through the Controller property by dependency injection; Init and the click handler
		/// both depend on it.
		/// </summary>
		private ConfigToolController controller;
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				bool isDisposed = this.IsDisposed;
			}

			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Ruft den jeweiligen Teilcontroller ab oder legt diesen fest.
		/// </summary>
		[Dependency(NotPresentBehavior = Torderel.Framework.ConfigurationModel.NotPresentBehavior.CreateNew)]
		public ConfigToolController Controller
		{
			get { return this.controller; }
			set { this.controller = value; 
            }
		}
		#endregion
		#region Methoden
		#region ISmartPartInfoProvider Members

		/// <summary>
		/// Liefert die Informationen zu einem SmartPart.
		/// </summary>
		/// <param name="smartPartInfoType">Typ des Infoobjekts</param>
		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			// Answers from the designer-built provider, to which InitializeComponent adds
			// smartPartInfo1.
			return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
		}

		#endregion

		#endregion

		#region SmartPartInfoProvider
		/// <summary>
		/// Event for Refresh informartion
		/// </summary>
		public event EventHandler RefreshSmartPartInfo;

		/// <summary>
		/// Logic for refreshing info in event handler
		/// </summary>
		private void FireRefreshSmartPartInfo()
		{
			// Copying the delegate first means a handler removed between the null test and the
			// call cannot cause a null reference.
			var handler = this.RefreshSmartPartInfo;

			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			// Init runs before the base OnLoad, so the configuration window is already in place
			// when Load subscribers run.
			this.Init();

			base.OnLoad(e);
		}

		private void Init()
		{
			this.mConfigWin = new ConfigurationWindow(Controller.Report);
			this.mConfigWin.Dock = DockStyle.Fill;
			this.mConfigWin.Visible = true;
			// Row 0 is the 100% row that fills the space; row 1 is the fixed 32-pixel row holding
			// the apply button.
			this.tableLayoutPanel1.Controls.Add(mConfigWin, 0, 0);
		}

	    private void btUebernehmen_Click(object sender, EventArgs e)
	    {
            // Requires Init to have run, because mConfigWin is only created on load.
            var obj =  this.mConfigWin.GetVariablen();
            
	        var args = new DataEventArgs<IEnumerable<Tuple<string,object>>>(obj);

            controller.BroadcastbtnToApply(args);

            
	    }


		#region Windows Form-Designer generated code

        ///<summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.extendedPanel1 = new Torderel.Framework.Windows.Controls.ExtendedPanel(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btÜbernehmen = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.extendedPanel1)).BeginInit();
            this.extendedPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "DesignerControlVarToolView";
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // extendedPanel1
            // 
            this.extendedPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(190)))), ((int)(((byte)(190)))));
            this.extendedPanel1.Controls.Add(this.tableLayoutPanel1);
            this.extendedPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedPanel1.Location = new System.Drawing.Point(0, 0);
            this.extendedPanel1.Name = "extendedPanel1";
            this.extendedPanel1.Size = new System.Drawing.Size(201, 514);
            this.extendedPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.btÜbernehmen, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(201, 514);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // btÜbernehmen
            // 
            this.btÜbernehmen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btÜbernehmen.Location = new System.Drawing.Point(123, 488);
            this.btÜbernehmen.Name = "btÜbernehmen";
            this.btÜbernehmen.Size = new System.Drawing.Size(75, 23);
            this.btÜbernehmen.TabIndex = 0;
            this.btÜbernehmen.Text = "Übernehmen";
            this.btÜbernehmen.UseVisualStyleBackColor = true;
            this.btÜbernehmen.Click += new System.EventHandler(this.btUebernehmen_Click);
            // 
            // ConfigToolView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.extendedPanel1);
            this.Name = "ConfigToolView";
            this.Size = new System.Drawing.Size(201, 514);
            ((System.ComponentModel.ISupportInitialize)(this.extendedPanel1)).EndInit();
            this.extendedPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #region Designerverwaltung
        private System.ComponentModel.IContainer components;
		private SmartPartInfo smartPartInfo1;
		private Torderel.Framework.Windows.Controls.ExtendedPanel extendedPanel1;
		private SmartPartInfoProvider infoProvider;
		private TableLayoutPanel tableLayoutPanel1;
	    private Button btÜbernehmen;

	    #endregion
	}
}
