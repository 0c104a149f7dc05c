/*
 * Shows the work item's current state as a drop-down of its keys and, for the chosen key, a detail
 * view below it: a filterable grid for list-like values or a PropertyGrid for single objects.
 * UpdateState rebuilds the entries whenever the work item reports a new current state, flattening
 * each value through AddtoList into StateEntry items. Picking an entry replaces the detail control
 * in the second table row. The side button hands the picked entry's value and key to the RDL data
 * source dialog. The subscription made in OnInit is removed again in Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Torderel.Framework.StateModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Kernel;
using System.IO;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics.Panels
{
    public partial class StateViewPanel : AuswertungenViewPanel
    {
        /// <summary>
        /// The detail view currently docked in the lower table row, or null when none is shown;
        /// each new selection disposes it and builds a new one.
        /// </summary>
        private Control m_CurrentControl;

        /// <summary>
        ///   Constructor
        /// </summary>
        public StateViewPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposing a WinForms control also removes it from its parent's Controls, so this both
        /// frees the old detail view and clears the lower table row.
        /// </summary>
        private void CloseCurrentControl()
        {
            // ggf. Instanz freigeben, falls vorhanden
            if (m_CurrentControl != null)
            {
                m_CurrentControl.Dispose();
            }
            m_CurrentControl = null;
        }

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        ///   true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            // Unsubscribing keeps the work item from calling UpdateState on this panel after it is
            // disposed and from holding a reference to it.
            if (DiagnosticsWorkItem != null)
            {
                DiagnosticsWorkItem.CurrentStateChanged -= DiagnosticsWorkItem_CurrentStateChanged;
            }
            m_CurrentControl = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Subscribe first, then fill the list once, so the panel shows the state that is already
        /// current rather than staying empty until the next change.
        /// </summary>
        protected override void OnInit()
        {
            DiagnosticsWorkItem.CurrentStateChanged += DiagnosticsWorkItem_CurrentStateChanged;
            UpdateState();
        }

        /// <summary>
        /// Content comes only from the work item's current state, so clear and refresh requests
        /// leave the panel unchanged.
        /// </summary>
        protected override void OnClear()
        {
        }

        protected override void OnRefresh(FileInfo fi)
        {
        }

        protected override void OnRefresh(XPathNavigatorEx navi)
        {
        }

        private void DiagnosticsWorkItem_CurrentStateChanged(object sender, EventArgs e)
        {
            UpdateState();
        }

        /// <summary>
        /// One drop-down row: the state key and the value to show for it, which AddtoList has
        /// already wrapped in a ListBinding when it is a list or collection.
        /// </summary>
        private struct StateEntry
        {
            public string Key { get; set; }

            /// <summary>
            /// Hidden from component-model property listings, so views of the entries list only
            /// Key.
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public object Value { get; set; }

            /// <summary>
            /// The drop-down text for an entry is its key.
            /// </summary>
            public override string ToString()
            {
                return Key;
            }
        }

        /// <summary>
        /// Checks the most specific shape first: a list of mapped data object lists is split into
        /// one entry per inner list, with the inner list's type name appended to the key. For key
        /// "Orders" holding lists of types OrderList and ItemList this yields "Orders OrderList"
        /// and "Orders ItemList", and the recursive call sends each inner list on to the IList
        /// branch. Two inner lists of the same type give two entries with the same key.
        /// </summary>
        private void AddtoList(string key, object val, List<StateEntry> l)
        {
            var liste = val as IList<IExtendedMappedDataObjectList>;
            if (liste != null)
            {
                foreach (IList dataObjectList in liste)
                {
                    AddtoList(key + " " + dataObjectList.GetType().Name, dataObjectList, l);
                }
                return;
            }

            // A plain IList is passed to ListBinding directly.
            var list = val as IList;
            if (list != null)
            {
                 l.Add(new StateEntry{Key = key, Value = new ListBinding(list) });
                 return;
            }

            // Other collections are copied into an ArrayList at this moment, so the entry holds a
            // snapshot of their items.
            var col = val as ICollection;
            if (col != null)
            {
                 l.Add(new StateEntry{Key = key, Value = new ListBinding(new ArrayList(col)) });
                 return;
            }
            // Anything else, including strings and null, is stored unchanged.
            l.Add(new StateEntry{Key = key, Value = val});
        }

        public void UpdateState()
        {
            try
            {
                // The old detail view belongs to the previous state, so it is removed before the
                // list is rebuilt.
                CloseCurrentControl();
               
                // Werte eintragen
                var state = DiagnosticsWorkItem.CurrentState as State;

                // keine aktuelle Auswertung festgelegt
                if (state == null)
                {
                    // With no current state the drop-down is emptied and no detail view remains.
                    m_ExtendedGridComboBoxState.DataSource = null;
                    return;
                }
                var l = new List<StateEntry>();

                // Entries follow the order in which the state enumerates its keys.
                foreach (string key in state.Keys)
                {
                    object val = state[key];
                    AddtoList(key, val, l);
                }
                
                // alle Werte laden
                m_ExtendedGridComboBoxState.DataSource = l;
                m_ExtendedGridComboBoxState.DisplayMember = "Key";
                m_ExtendedGridComboBoxState.ValueMember = "Key";
                // Clearing the selection leaves the lower row empty until the user picks a key.
                m_ExtendedGridComboBoxState.SelectedItem = null;                
            }
            catch (Exception)
            {
            }
        }

        private void m_ExtendedGridComboBoxState_SelectedItemChanged(object sender, EventArgs e)
        {
            
            try
            {
                // Each selection change drops the previous detail view first, so at most one view
                // sits in the lower row.
                CloseCurrentControl();

                // A cleared selection, as after UpdateState, ends here with no view.
                if (m_ExtendedGridComboBoxState.SelectedValue == null)
                {
                    return;
                }
                var val = ((StateEntry)m_ExtendedGridComboBoxState.SelectedItem).Value;
                // Lists and collections wrapped by AddtoList get a filterable grid and enable the
                // data source button with its active image.
                var list = val as ListBinding;
                if (list != null)
                {
                    var view = new ExtendedGrid
                    {
                        FilterVisible = true,
                        Key = "{84B7A609-86EA-41A8-80C9-EEA8FA924F32}", 
                        DataSource = new BindingSource(list, "")
                    };

                    m_CurrentControl = view;
                    btCreatRDLDataSource.Enabled = true;
                    btCreatRDLDataSource.BackgroundImage = Properties.Resources.FI_Datei_Automatisch_16x16;
                }
                else
                {
                    // A string value is IEnumerable too, so it also lands in this grid branch
                    // rather than in the PropertyGrid.
                    var enumerable = val as IEnumerable;
                    if(enumerable != null)
                    { 
                        var view = new ExtendedGrid
                        {
                            FilterVisible = true,
                            Key = "{84B7A609-86EA-41A8-80C9-EEA8FA924F32}", 
                            DataSource = new BindingSource(enumerable, "")
                        };

                        m_CurrentControl = view;
                        btCreatRDLDataSource.Enabled = true;
                        btCreatRDLDataSource.BackgroundImage = Properties.Resources.FI_Datei_Automatisch_16x16;
                    }
                    else if (val != null)
                    {
                        // Single objects are shown in a PropertyGrid; the button is enabled but
                        // keeps the same image the designer sets for the initially disabled
                        // button.
                        var view = new PropertyGrid {SelectedObject = val};
                        m_CurrentControl = view;
                        btCreatRDLDataSource.Enabled = true;
                        btCreatRDLDataSource.BackgroundImage = Properties.Resources.FI_Datei_Automatisch_16x16_dis;
                    }
                }
                // A null value builds no view, so nothing is added.
                if (m_CurrentControl != null)
                {
                    m_CurrentControl.Dock = DockStyle.Fill;
                    m_CurrentControl.Visible = true;
                    // Column 0, row 1 is the percent-sized area under the drop-down, which the
                    // view fills.
                    m_TableLayoutPanel.Controls.Add(m_CurrentControl, 0, 1);
                }
            }
            catch (Exception)
            {
            }
        }

        private void btCreatRDLDataSource_Click(object sender, EventArgs e)
        {
            // Nothing is done if no entry is selected, even when the button is still enabled.
            if (!(m_ExtendedGridComboBoxState.SelectedItem is StateEntry))
            {
                return;
            }
            var entry = (StateEntry)m_ExtendedGridComboBoxState.SelectedItem;
            // The dialog gets the entry's value and key and runs modally over this panel.
            var form = new CreateRdlDataSource(entry.Value, entry.Key);
            form.ShowDialog();
        }
    }
}
