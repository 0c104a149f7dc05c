using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;
using System.Windows.Forms;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    partial class PdfView
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
        private Torderel.PDFIntegration.TorderelPDFViewer.TorderelPDFViewer torderelPDFViewer1;
        private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;
    }
}
