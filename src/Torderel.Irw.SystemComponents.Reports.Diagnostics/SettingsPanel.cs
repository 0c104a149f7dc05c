/*
 * Lets the user pick the report trace level and edit the server's TestModus configuration value.
 * The trace-level drop-down lists the names of TraceLevelType and writes the selected index
 * straight into Helper.TraceLevel. The text box is loaded from the report server's configuration
 * when the handle is created and writes every edit back. DiagnosticsWorkItem has to be assigned
 * before the control's handle exists, because the load dereferences it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Torderel.Framework.Interop.WinApi.Graphics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Diagnostics.Panels;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Gdi = Torderel.Framework.Interop.WinApi.Graphics.Gdi;
using TraceLevelType = Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceLevelType;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    public class SettingsPanel : UserControl
    {
        private ComboBox m_ComboBoxTraceLevel;
        private Label m_LabelTraceLevel;

        /// <summary>
        ///   Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label m_LabelTestmodus;
        private TextBox m_TextBoxTestModus;

        /// <summary>
        /// Supplies the report server whose configuration the TestModus box reads and writes; there
        /// is no fallback when it is null.
        /// </summary>
        public DiagnosticsWorkItem DiagnosticsWorkItem { get; set; }

        /// <summary>
        ///   Konstruktor.
        /// </summary>
        public SettingsPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Enum.GetNames returns the names in order of their values, so item i names the member
            // with the i-th smallest value.
            m_ComboBoxTraceLevel.Items.AddRange(Enum.GetNames(typeof (TraceLevelType)));
            // Selecting the first item raises SelectedIndexChanged, so constructing the panel sets
            // Helper.TraceLevel to (TraceLevelType)0.
            m_ComboBoxTraceLevel.SelectedIndex = 0;
        }


        private void m_ComboBoxTraceLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is cast directly to the enum, which matches the displayed name only while
            // its values run 0, 1, 2 and so on without gaps; with values 0, 1 and 4 the third item
            // would set 2.
            Helper.TraceLevel = (TraceLevelType) m_ComboBoxTraceLevel.SelectedIndex;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Assigning Text raises TextChanged when the value differs, so the loaded value is
            // written back through SetConfigValue right away.
            m_TextBoxTestModus.Text = DiagnosticsWorkItem.ReportServer.GetConfigValue<string>("TestModus");
        }

        private static void DevCaps(Graphics graphics, string title)
        {
            string text = "";
            IntPtr hdc = (IntPtr) graphics.GetHdc();
            foreach (Enum val in Enum.GetValues(typeof (Gdi.GetDeviceCapsFlag)))
            {
                try
                {
                    int num = Gdi.GetDeviceCaps(hdc, (Gdi.GetDeviceCapsFlag) val);
                    if (num != 0)
                    {
                        text += string.Format("{0}:{1}\r\n", Enum.GetName(typeof (Gdi.GetDeviceCapsFlag), val), num);
                    }
                }
                catch
                {
                }
            }
            graphics.ReleaseHdc(hdc);
            MessageBox.Show(text, title);
        }

        private void m_ButtonDeviceCaps_Click(object sender, EventArgs e)
        {
            using (Graphics graphics = Graphics.FromHwnd(Handle))
            {
                DevCaps(graphics, "Screen DeviceCaps");
            }
        }

        private void m_ButtonDeviceCapsPrinter_Click(object sender, EventArgs e)
        {
            var ps = new PrinterSettings();
            using (Graphics graphics = ps.CreateMeasurementGraphics())
            {
                DevCaps(graphics, ps.PrinterName + " DeviceCaps");
            }
        }

        /// <summary>
        /// Every keystroke stores the current text; the write goes through the concrete
        /// ReportServer type, so the work item's server must be one.
        /// </summary>
        private void m_TextBoxTestModus_TextChanged(object sender, EventArgs e)
        {
            ((ReportServer) DiagnosticsWorkItem.ReportServer).SetConfigValue("TestModus", m_TextBoxTestModus.Text);
        }

        #region Component Designer generated code

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        ///   true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///   Required method for Designer support - do not modify
        ///   the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_ComboBoxTraceLevel = new System.Windows.Forms.ComboBox();
            this.m_LabelTraceLevel = new System.Windows.Forms.Label();
            this.m_LabelTestmodus = new System.Windows.Forms.Label();
            this.m_TextBoxTestModus = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_ComboBoxTraceLevel
            // 
            this.m_ComboBoxTraceLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboBoxTraceLevel.FormattingEnabled = true;
            this.m_ComboBoxTraceLevel.Location = new System.Drawing.Point(3, 25);
            this.m_ComboBoxTraceLevel.Name = "m_ComboBoxTraceLevel";
            this.m_ComboBoxTraceLevel.Size = new System.Drawing.Size(144, 21);
            this.m_ComboBoxTraceLevel.TabIndex = 0;
            this.m_ComboBoxTraceLevel.SelectedIndexChanged += new System.EventHandler(this.m_ComboBoxTraceLevel_SelectedIndexChanged);
            // 
            // m_LabelTraceLevel
            // 
            this.m_LabelTraceLevel.AutoSize = true;
            this.m_LabelTraceLevel.Location = new System.Drawing.Point(0, 9);
            this.m_LabelTraceLevel.Name = "m_LabelTraceLevel";
            this.m_LabelTraceLevel.Size = new System.Drawing.Size(64, 13);
            this.m_LabelTraceLevel.TabIndex = 1;
            this.m_LabelTraceLevel.Text = "TraceLevel:";
            // 
            // m_LabelTestmodus
            // 
            this.m_LabelTestmodus.AutoSize = true;
            this.m_LabelTestmodus.Location = new System.Drawing.Point(0, 78);
            this.m_LabelTestmodus.Name = "m_LabelTestmodus";
            this.m_LabelTestmodus.Size = new System.Drawing.Size(62, 13);
            this.m_LabelTestmodus.TabIndex = 1;
            this.m_LabelTestmodus.Text = "Testmodus:";
            // 
            // m_TextBoxTestModus
            // 
            this.m_TextBoxTestModus.Location = new System.Drawing.Point(3, 94);
            this.m_TextBoxTestModus.Name = "m_TextBoxTestModus";
            this.m_TextBoxTestModus.Size = new System.Drawing.Size(100, 20);
            this.m_TextBoxTestModus.TabIndex = 3;
            this.m_TextBoxTestModus.TextChanged += new System.EventHandler(this.m_TextBoxTestModus_TextChanged);
            // 
            // SettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_TextBoxTestModus);
            this.Controls.Add(this.m_LabelTestmodus);
            this.Controls.Add(this.m_LabelTraceLevel);
            this.Controls.Add(this.m_ComboBoxTraceLevel);
            this.Name = "SettingsPanel";
            this.Size = new System.Drawing.Size(150, 149);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
