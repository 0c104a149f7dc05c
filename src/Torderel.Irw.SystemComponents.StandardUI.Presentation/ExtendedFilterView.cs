using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Torderel.Framework.EventModel;
using Torderel.Framework.FilterModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// The filter editor: a header and one condition row per entry of the readable filter the
    /// controller hands on (field, operator, values), padded to the number of rows asked for.
    /// Asked for the current filter, it checks every row and hands back the chosen conditions,
    /// or throws a <see cref="FilterErrorException"/> with the faults of the rows.
    /// </summary>
    [TypeOptimizer]
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.ExtendedFilterControlSmartPart")]
    public class ExtendedFilterView : UserControlBase
    {
        private readonly FlowLayoutPanel rowPanel;

        private ExtendedFilterController controller;

        private FilterListHeader header;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedFilterView"/> class.
        /// </summary>
        public ExtendedFilterView()
        {
            this.rowPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, Name = "rowPanel" };
            this.Controls.Add(this.rowPanel);
            this.Name = "ExtendedFilterView";
        }

        /// <summary>
        /// Raised when the conditions were cleared, so the editable filter starts anew.
        /// </summary>
        public event EventHandler<EventArgs> ResetEditableFilter;

        /// <summary>
        /// Raised when Enter is pressed in the editor.
        /// </summary>
        public event EventHandler<EventArgs> EnterKeyPressed;

        /// <summary>
        /// Raised when Escape is pressed in the editor.
        /// </summary>
        public event EventHandler<EventArgs> EscapeKeyPressed;

        /// <summary>
        /// Gets or sets the controller; the rows are rebuilt whenever it hands on a filter.
        /// </summary>
        [CreateNew]
        public ExtendedFilterController Controller
        {
            get
            {
                return this.controller;
            }

            set
            {
                if (this.controller != null)
                {
                    this.controller.newFilter -= this.ControllerNewFilter;
                }

                this.controller = value;
                if (value != null)
                {
                    value.newFilter += this.ControllerNewFilter;
                }
            }
        }

        /// <summary>
        /// Gets the condition rows shown.
        /// </summary>
        public IList<FilterListCondition> Rows
        {
            get
            {
                return this.controller.ConditionList;
            }
        }

        /// <summary>
        /// Shows the readable filter: one row per entry, then empty rows up to the number of
        /// conditions to show (at least one row).
        /// </summary>
        public void ShowFilter(ReadableFilter filter)
        {
            this.rowPanel.SuspendLayout();
            this.ClearRows();
            if (this.header == null)
            {
                this.header = new FilterListHeader(this.WorkItem, this.controller.ShowColumnHeader) { Dock = DockStyle.None, Width = this.rowPanel.ClientSize.Width };
                this.header.ClearList += this.HeaderClearList;
                this.rowPanel.Controls.Add(this.header);
            }

            IList<ReadableFilterEntry> entries = filter == null ? new List<ReadableFilterEntry>() : filter.Entries;
            int rowCount = Math.Max(Math.Max(entries.Count, this.controller.NrShowCondition), 1);
            for (int i = 0; i < rowCount; i++)
            {
                FilterListCondition row = this.AddRow(i);
                if (i < entries.Count)
                {
                    row.FilterCondition = entries[i];
                }
            }

            this.rowPanel.ResumeLayout(true);
        }

        /// <summary>
        /// Fills the filter of the event with the chosen conditions, the context and the name.
        /// </summary>
        /// <exception cref="FilterErrorException">A row holds a faulty condition.</exception>
        public void OnGetCurrentFilter(object sender, FilterEventArgs<ReadableFilter> e)
        {
            List<FilterError> errors = new List<FilterError>();
            List<ReadableFilterEntry> entries = new List<ReadableFilterEntry>();
            foreach (FilterListCondition row in this.controller.ConditionList)
            {
                if (!row.Selected())
                {
                    continue;
                }

                FilterError error;
                if (!row.MyValidate(out error))
                {
                    errors.Add(error);
                    continue;
                }

                entries.Add(row.FilterCondition);
            }

            if (errors.Count > 0)
            {
                throw new FilterErrorException(errors);
            }

            e.Value.Context = this.controller.FilterContext;
            e.Value.Name = this.controller.FilterName;
            e.Value.Comment = this.controller.FilterComment;
            foreach (ReadableFilterEntry entry in entries)
            {
                e.Value.Entries.Add(entry);
            }
        }

        /// <summary>
        /// Answers the number of rows with a chosen field.
        /// </summary>
        public void OnGetUsedFilterCond(object sender, FilterEventArgs<int> e)
        {
            int used = 0;
            foreach (FilterListCondition row in this.controller.ConditionList)
            {
                if (row.Selected())
                {
                    used++;
                }
            }

            e.Value = used;
        }

        /// <summary>
        /// Clears all conditions and tells that the editable filter was reset.
        /// </summary>
        public void HeaderClearList(object sender, EventArgs e)
        {
            this.ShowFilter(null);
            if (this.ResetEditableFilter != null)
            {
                this.ResetEditableFilter(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Disables (true) or enables (false) the condition rows.
        /// </summary>
        public void DisablefilterRows(object sender, DataEventArgs<bool> e)
        {
            foreach (FilterListCondition row in this.controller.ConditionList)
            {
                row.Enabled = !e.Data;
            }
        }

        /// <summary>
        /// Puts the focus into the first row that takes it.
        /// </summary>
        public void OnSetFocus(object sender, EventArgs e)
        {
            foreach (FilterListCondition row in this.controller.ConditionList)
            {
                if (row.SetFocus(true))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Hands Enter and Escape on as events.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter && this.EnterKeyPressed != null)
            {
                this.EnterKeyPressed(this, EventArgs.Empty);
                return true;
            }

            if (keyData == Keys.Escape && this.EscapeKeyPressed != null)
            {
                this.EscapeKeyPressed(this, EventArgs.Empty);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Shows the rows of the filter the controller was set up with (a new filter: the empty rows), unless a
        /// filter handed on since has shown them already.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.controller != null && this.controller.ConditionList.Count == 0)
            {
                this.ShowFilter(this.controller.CurrentReadFilter);
            }
        }

        private void ControllerNewFilter(object sender, FilterEventArgs<ReadableFilter> e)
        {
            this.ShowFilter(e.Value);
        }

        private FilterListCondition AddRow(int rowNumber)
        {
            List<IFilterField> fields = new List<IFilterField>();
            if (this.controller.FilterContext != null)
            {
                fields.AddRange(this.controller.FilterContext.Fields.Values);
            }

            bool showPlusMinus = this.controller.FilterParams != null && this.controller.FilterParams.AutoAddLine;
            FilterListCondition row = new FilterListCondition(fields, this.WorkItem, rowNumber, !this.controller.ReadOnly, this.controller.FilterName, showPlusMinus, 0);
            row.Width = this.rowPanel.ClientSize.Width;
            this.controller.ConditionList.Add(row);
            this.rowPanel.Controls.Add(row);
            return row;
        }

        private void ClearRows()
        {
            foreach (FilterListCondition row in this.controller.ConditionList)
            {
                this.rowPanel.Controls.Remove(row);
                row.Dispose();
            }

            this.controller.ConditionList.Clear();
        }
    }
}
