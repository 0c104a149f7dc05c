using System.ComponentModel;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    partial class MiniDumpForm 
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            labelType = new Label();
            comboBoxType = new ComboBox();
            buttonOK = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            // 
            // labelType
            // 
            labelType.AutoSize = true;
            labelType.Location = new System.Drawing.Point(12, 20);
            labelType.Name = "labelType";
            labelType.Size = new System.Drawing.Size(28, 13);
            labelType.TabIndex = 0;
            labelType.Text = "Typ:";
            // 
            // comboBoxType
            // 
            comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxType.FormattingEnabled = true;
            comboBoxType.Location = new System.Drawing.Point(46, 17);
            comboBoxType.Name = "comboBoxType";
            comboBoxType.Size = new System.Drawing.Size(257, 21);
            comboBoxType.TabIndex = 1;
            // 
            // buttonOK
            // 
            buttonOK.Location = new System.Drawing.Point(15, 59);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 2;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += ButtonOkClick;
            // 
            // buttonCancel
            // 
            buttonCancel.Location = new System.Drawing.Point(96, 59);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = "Abbrechen";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += ButtonCancelClick;
            // 
            // MiniDumpForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(316, 94);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(comboBoxType);
            Controls.Add(labelType);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MiniDumpForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Dump-Datei erstellen";
            ResumeLayout(false);
            PerformLayout();
        }


        #endregion

        private Label labelType;
        private ComboBox comboBoxType;
        private Button buttonOK;
        private Button buttonCancel;
    }
}
