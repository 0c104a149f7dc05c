using System;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    /// <summary>
    /// Contract of the designer window that lets users pick elements and attach help links while
    /// the application runs.
    /// </summary>
    internal interface IRuntimeDesignerForm : IDisposable
    {
        Control TopControl { get; set; }
        UIWorkItem WorkItem { get; set; }

        bool IsClosed { get; }

        bool IsShown { get; }

        HelpRuntimeDesignerControlFilter InitialControlFilter { get; set; }
        
        string DefaultHelpDataHandlerKey { get; set; }


        /// <summary>
        /// Marks the given control as the current selection in the designer.
        /// </summary>
        void SelectControl(Control c);

        /// <summary>
        /// Closes only after asking whether changes should be saved; FormClosed then follows the
        /// user's confirmation.
        /// </summary>
        void CloseAndAskToSave();

        /// <summary>
        /// Ereignis wird aufgerufen, wenn eine der Inhaltsseiten selektiert wird.
        /// </summary>
        event EventHandler<ControlSelectedEventArgs> ControlSelected;

        /// <summary>
        /// Ereignis wird aufgerufen, wenn die Form geschlossen wird und der User diese Aktion bestätigt hat.
        /// </summary>
        event FormClosedEventHandler FormClosed;

        void Activate();
        void Close();

        void Show();
    }
}
