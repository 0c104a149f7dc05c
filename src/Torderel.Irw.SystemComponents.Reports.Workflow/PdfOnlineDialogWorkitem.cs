/*
 * Opens a dialog view in its own window for the PDF online dispatch of a report package. The
 * caller sets email, department and package name through the IPdfOnlineDialogWorkitem properties
 * before the run, because OnRunStarted immediately builds the view from them. RunPdfOnlineDialog
 * creates an SDI workspace on the active top-level work item, adds the view as a new smart part
 * with this work item as its context, passes package name and email through state and the view's
 * Tag, and shows it.
 */
using System.Collections.Generic;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.Validation;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.PresentationModel.Workspaces;
using System;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Framework.ActionModel;

namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
    [WorkItemAttribute("Torderel.Irw.SystemComponents.Reports.PdfOnlineDialogWorkitem")]
    [ActionContext("WorkItem")]
    public class PdfOnlineDialogWorkitem
        : WorkItemBase, IPdfOnlineDialogWorkitem
    {
        /// <summary>
        /// Set at run start to the active top-level work item, which supplies the workspace and the
        /// smart part manager.
        /// </summary>
        private WorkItemBase wiparent = null;
        private IWorkspace PdfOnlineWorkspace;
        private ISmartPart PdfOnlineSmartpart;
        private WorkItemBase wi;
        private List<string> auswertungsliste;
        private string email;
        private string fachbereich;
        private string paketName;

        [InjectionConstructor]
        public PdfOnlineDialogWorkitem()
        {
        }

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            RunPdfOnlineDialog();
        }

        private void RunPdfOnlineDialog()
        {
            wiparent = ActiveTopLevelWorkItem;

            // Workspace "immer" im gesondertem Fenster, auch wenn Test
            PdfOnlineWorkspace = wiparent.CreateSdiWorkspace();
            // A fresh GUID as identifier lets each dialog instance be added without clashing with
            // earlier ones.
            PdfOnlineSmartpart = wiparent.Services.Get<ISmartPartManager>().AddNewSmartPart(Guid.NewGuid().ToString(),
                "Torderel.Irw.SystemComponents.Reports.PdfOnlineDialogView",
                this);
            // Unset properties are stored as null here and appear as empty text in the Tag; the
            // smart part's PlatformObject must be a Windows Forms Control, or the cast below
            // throws InvalidCastException.
            this.State["PDFOnline.Email"] = email;
            this.State["PDFOnline.PaketName"] = paketName;
            // The view reads the package name, the department (Typ) and the recipient from its Tag (greeting and
            // closing empty: the view's own).
            ((System.Windows.Forms.Control)PdfOnlineSmartpart.PlatformObject).Tag = "<Paketname>" + paketName + "</Paketname><Typ>" + fachbereich +
                "</Typ><emailTo>" + email + "</emailTo><Anrede></Anrede><Gruss></Gruss>";

            PdfOnlineWorkspace.Show(PdfOnlineSmartpart);


            RegisterTerminatingResponsibleItems(PdfOnlineWorkspace, PdfOnlineSmartpart);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region IPdfOnlineDialogWorkitem Members

        /// <summary>
        /// Explicit implementations: these values are reachable only through the
        /// IPdfOnlineDialogWorkitem interface, not through the class itself.
        /// </summary>
        WorkItemBase IPdfOnlineDialogWorkitem.WorkItem
        {
            get
            {
                return wi;
            }
            set
            {
                wi = value;
            }
        }

        /// <summary>
        /// Kept for interface callers; the dialog setup itself reads only email, department and
        /// package name.
        /// </summary>
        List<string> IPdfOnlineDialogWorkitem.Auswertungsliste
        {
            get
            {
                return auswertungsliste;
            }
            set
            {
                auswertungsliste = value;
            }
        }

        string IPdfOnlineDialogWorkitem.Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
            }
        }

        string IPdfOnlineDialogWorkitem.Fachbereich
        {
            get
            {
                return fachbereich;
            }
            set
            {
                fachbereich = value;
            }
        }

        string IPdfOnlineDialogWorkitem.Paketname
        {
            get
            {
                return paketName;
            }
            set
            {
                paketName = value;
            }
        }

        #endregion
    }
}
