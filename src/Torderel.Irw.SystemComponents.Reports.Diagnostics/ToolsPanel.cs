/*
 * Offers three diagnostic buttons: two dump the device capabilities of the screen or of the
 * default printer in a message box, and one opens the dialog that compares report variables with a
 * variables table. Both capability handlers create a Graphics for their device and pass it to
 * DevCaps. DevCaps walks every GetDeviceCapsFlag value and reports the non-zero results.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Torderel.Framework.Interop.WinApi.Graphics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Diagnostics.Panels;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Gdi = Torderel.Framework.Interop.WinApi.Graphics.Gdi;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    public class ToolsPanel : UserControl
    {
        private Button m_ButtonDeviceCapsScreen;
        private Button m_ButtonDeviceCapsPrinter;

        /// <summary>
        ///   Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button btCheckReportVarWithTable;

        public DiagnosticsWorkItem DiagnosticsWorkItem { get; set; }

        /// <summary>
        ///   Konstruktor.
        /// </summary>
        public ToolsPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Queries each flag on the raw device context and appends one "Name:value" line per
        /// non-zero result; a flag returning 96 adds its name, a colon and 96. Flags that return
        /// zero or throw are left out.
        /// </summary>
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
            // The handle from GetHdc must be released before the Graphics is used again or
            // disposed, so this happens before the message box blocks.
            graphics.ReleaseHdc(hdc);
            MessageBox.Show(text, title);
        }

        private void m_ButtonDeviceCaps_Click(object sender, EventArgs e)
        {
            // Reading Handle creates the window handle if it does not exist yet, and the screen
            // capabilities come from this control's window.
            using (Graphics graphics = Graphics.FromHwnd(Handle))
            {
                DevCaps(graphics, "Screen DeviceCaps");
            }
        }

        private void m_ButtonDeviceCapsPrinter_Click(object sender, EventArgs e)
        {
            // A new PrinterSettings refers to the default printer, whose name goes into the
            // message box title.
            var ps = new PrinterSettings();
            using (var graphics = ps.CreateMeasurementGraphics())
            {
                DevCaps(graphics, ps.PrinterName + " DeviceCaps");
            }
        }

        private void btCheckReportVarWithTable_Click(object sender, EventArgs e)
        {
            // Opens the comparison as a modal dialog; the panel passes it no data.
            var form = new CheckVarTableWithReports();
            form.ShowDialog();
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
            this.m_ButtonDeviceCapsScreen = new System.Windows.Forms.Button();
            this.m_ButtonDeviceCapsPrinter = new System.Windows.Forms.Button();
            this.btCheckReportVarWithTable = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_ButtonDeviceCapsScreen
            // 
            this.m_ButtonDeviceCapsScreen.Location = new System.Drawing.Point(14, 22);
            this.m_ButtonDeviceCapsScreen.Name = "m_ButtonDeviceCapsScreen";
            this.m_ButtonDeviceCapsScreen.Size = new System.Drawing.Size(124, 23);
            this.m_ButtonDeviceCapsScreen.TabIndex = 2;
            this.m_ButtonDeviceCapsScreen.Text = "DeviceCaps Screen";
            this.m_ButtonDeviceCapsScreen.UseVisualStyleBackColor = true;
            this.m_ButtonDeviceCapsScreen.Click += new System.EventHandler(this.m_ButtonDeviceCaps_Click);
            // 
            // m_ButtonDeviceCapsPrinter
            // 
            this.m_ButtonDeviceCapsPrinter.Location = new System.Drawing.Point(14, 51);
            this.m_ButtonDeviceCapsPrinter.Name = "m_ButtonDeviceCapsPrinter";
            this.m_ButtonDeviceCapsPrinter.Size = new System.Drawing.Size(124, 23);
            this.m_ButtonDeviceCapsPrinter.TabIndex = 2;
            this.m_ButtonDeviceCapsPrinter.Text = "DeviceCaps Printer";
            this.m_ButtonDeviceCapsPrinter.UseVisualStyleBackColor = true;
            this.m_ButtonDeviceCapsPrinter.Click += new System.EventHandler(this.m_ButtonDeviceCapsPrinter_Click);
            // 
            // btCheckReportVarWithTable
            // 
            this.btCheckReportVarWithTable.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btCheckReportVarWithTable.Location = new System.Drawing.Point(14, 80);
            this.btCheckReportVarWithTable.Name = "btCheckReportVarWithTable";
            this.btCheckReportVarWithTable.Size = new System.Drawing.Size(176, 23);
            this.btCheckReportVarWithTable.TabIndex = 3;
            this.btCheckReportVarWithTable.Text = "Report-Variablen vs Variablen.csv";
            this.btCheckReportVarWithTable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btCheckReportVarWithTable.UseVisualStyleBackColor = true;
            this.btCheckReportVarWithTable.Click += new System.EventHandler(this.btCheckReportVarWithTable_Click);
            // 
            // ToolsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btCheckReportVarWithTable);
            this.Controls.Add(this.m_ButtonDeviceCapsPrinter);
            this.Controls.Add(this.m_ButtonDeviceCapsScreen);
            this.Name = "ToolsPanel";
            this.Size = new System.Drawing.Size(204, 123);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
