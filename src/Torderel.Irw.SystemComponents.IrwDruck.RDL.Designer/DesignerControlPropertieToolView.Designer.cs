using System.ComponentModel;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Windows.Forms.ViewBinding;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    partial class DesignerControlPropertieToolView
    {
        private System.ComponentModel.IContainer components;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
        private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanelPropertyGrid;
        private System.Windows.Forms.ComboBox m_ComboBoxReportElemente;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

        #region Designer-generierter Code

        /// <summary>
        ///  Erforderliche Methode für die Designerunterstützung.
        /// </summary>
        private void InitializeComponent()
        {
            smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            m_TableLayoutPanelPropertyGrid = new System.Windows.Forms.TableLayoutPanel();
            m_ComboBoxReportElemente = new System.Windows.Forms.ComboBox();
            m_TableLayoutPanelPropertyGrid.SuspendLayout();
            this.SuspendLayout();
            smartPartInfo1.Description = "";
            smartPartInfo1.Title = "DesignerControlPropertieToolView";
            infoProvider.Items.Add(smartPartInfo1);
            m_TableLayoutPanelPropertyGrid.ColumnCount = 1;
            m_TableLayoutPanelPropertyGrid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            m_TableLayoutPanelPropertyGrid.Controls.Add(m_ComboBoxReportElemente, 0, 0);
            m_TableLayoutPanelPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            m_TableLayoutPanelPropertyGrid.Location = new System.Drawing.Point(0, 0);
            m_TableLayoutPanelPropertyGrid.Name = "m_TableLayoutPanelPropertyGrid";
            m_TableLayoutPanelPropertyGrid.RowCount = 2;
            m_TableLayoutPanelPropertyGrid.RowStyles.Add(new System.Windows.Forms.RowStyle());
            m_TableLayoutPanelPropertyGrid.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            m_TableLayoutPanelPropertyGrid.Size = new System.Drawing.Size(199, 488);
            m_TableLayoutPanelPropertyGrid.TabIndex = 2;
            m_ComboBoxReportElemente.Dock = System.Windows.Forms.DockStyle.Fill;
            m_ComboBoxReportElemente.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_ComboBoxReportElemente.FormattingEnabled = true;
            m_ComboBoxReportElemente.Location = new System.Drawing.Point(3, 3);
            m_ComboBoxReportElemente.Name = "m_ComboBoxReportElemente";
            m_ComboBoxReportElemente.Size = new System.Drawing.Size(193, 21);
            m_ComboBoxReportElemente.TabIndex = 0;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(m_TableLayoutPanelPropertyGrid);
            Name = "DesignerControlPropertieToolView";
            Size = new System.Drawing.Size(199, 488);
            m_TableLayoutPanelPropertyGrid.ResumeLayout(false);
            ResumeLayout(false);



        }

        #endregion
    }

}
