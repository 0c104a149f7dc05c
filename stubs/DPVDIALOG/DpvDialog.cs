// Stands in for DPVDIALOGLib and AxDPVDIALOGLib (the data path dialog ActiveX control and its WinForms wrapper): a
// list of data path entries (the control's own data store is not here, so it starts empty), each with its text
// infos, that raises a request event for the host to allow or refuse initialising and deleting entries.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DPVDIALOGLib
{
    /// <summary>The requests the dialog sends to its host.</summary>
    public enum DPVD_Request
    {
        DPVDR_INIT = 0,
        DPVDR_DELETESINGLE = 1,
        DPVDR_DELETEALL = 2
    }

    /// <summary>The dialog's work modes.</summary>
    public enum DPVD_WorkMode
    {
        DPVDW_VIEW = 0,
        DPVDW_INPUT = 1
    }

    /// <summary>The dialog's actions that can be switched on and off.</summary>
    public enum DPVD_Action
    {
        DPV_ACT_INIT_DIALOG = 0,
        DPV_ACT_DISABLE = 1
    }

    /// <summary>The text infos of an entry.</summary>
    public enum DPVD_TextInfo
    {
        DPV_TI_BUCHUNGSNR = 0
    }
}

namespace AxDPVDIALOGLib
{
    using DPVDIALOGLib;

    /// <summary>Data of the request event: what is asked, for which entry, and whether the host agrees.</summary>
    public class _DDPVDialogEvents_RequestEvent
    {
        /// <summary>Makes the data; the request is agreed to unless the host says otherwise.</summary>
        public _DDPVDialogEvents_RequestEvent(int lEvent, int lParam)
        {
            this.lEvent = lEvent;
            this.lParam = lParam;
            this.fOK = true;
        }

        /// <summary>The request (a <see cref="DPVD_Request" />).</summary>
        public int lEvent;

        /// <summary>The index of the entry concerned.</summary>
        public int lParam;

        /// <summary>Whether the host agrees.</summary>
        public bool fOK;
    }

    /// <summary>Handles the request event.</summary>
    public delegate void _DDPVDialogEvents_RequestEventHandler(object sender, _DDPVDialogEvents_RequestEvent e);

    /// <summary>The data path dialog: a list of entries with a delete button.</summary>
    public class AxDPVDialog : UserControl
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill };
        private readonly Button deleteButton = new Button { Text = "Löschen", Dock = DockStyle.Bottom };
        private readonly List<Dictionary<int, string>> entries = new List<Dictionary<int, string>>();
        private readonly HashSet<int> disabledActions = new HashSet<int>();

        /// <summary>Makes the dialog; it asks its host once the control is created.</summary>
        public AxDPVDialog()
        {
            this.Controls.Add(this.list);
            this.Controls.Add(this.deleteButton);
            this.deleteButton.Click += (s, e) => this.DeleteSelected();
        }

        /// <summary>Raised for each request to the host.</summary>
        public event _DDPVDialogEvents_RequestEventHandler RequestEvent;

        /// <summary>The work mode; in view mode nothing can be deleted.</summary>
        public DPVD_WorkMode WorkMode
        {
            get { return this.deleteButton.Enabled ? DPVD_WorkMode.DPVDW_INPUT : DPVD_WorkMode.DPVDW_VIEW; }
            set { this.deleteButton.Enabled = value == DPVD_WorkMode.DPVDW_INPUT && !this.disabledActions.Contains((int)DPVD_Action.DPV_ACT_DISABLE); }
        }

        /// <summary>Switches an action on or off.</summary>
        public void ActionEnable(int action, bool enable)
        {
            if (enable)
            {
                this.disabledActions.Remove(action);
            }
            else
            {
                this.disabledActions.Add(action);
            }

            if (action == (int)DPVD_Action.DPV_ACT_DISABLE && !enable)
            {
                this.deleteButton.Enabled = false;
            }
        }

        /// <summary>Reads a text info of the entry, cut to <paramref name="maxLength" />; false if there is none.</summary>
        public bool EntryTextInfo(int textInfo, int maxLength, int entry, ref string text)
        {
            string value;
            if (entry < 0 || entry >= this.entries.Count || !this.entries[entry].TryGetValue(textInfo, out value))
            {
                return false;
            }

            text = value.Length > maxLength ? value.Substring(0, maxLength) : value;
            return true;
        }

        /// <inheritdoc />
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            this.Raise(DPVD_Request.DPVDR_INIT, -1);
        }

        private void DeleteSelected()
        {
            int index = this.list.SelectedIndex;
            if (index >= 0 && this.Raise(DPVD_Request.DPVDR_DELETESINGLE, index))
            {
                this.entries.RemoveAt(index);
                this.list.Items.RemoveAt(index);
            }
        }

        private bool Raise(DPVD_Request request, int entry)
        {
            var args = new _DDPVDialogEvents_RequestEvent((int)request, entry);
            _DDPVDialogEvents_RequestEventHandler handler = this.RequestEvent;
            if (handler != null)
            {
                handler(this, args);
            }

            return args.fOK;
        }
    }
}
