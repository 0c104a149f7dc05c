// Stands in for Infragistics.Win.UltraWinTabbedMdi (the Infragistics tabbed MDI manager): the MDI children of a
// form shown as the tabs of a WinForms TabControl above the MDI client, with the tab selecting, selected and closed
// events and the tab groups that the project's shell code reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabbedMdi
{
    /// <summary>The tab of one MDI child form.</summary>
    public class MdiTab
    {
        internal MdiTab(Form form, MdiTabGroup tabGroup)
        {
            this.Form = form;
            this.TabGroup = tabGroup;
        }

        /// <summary>The MDI child form of the tab.</summary>
        public Form Form { get; private set; }

        /// <summary>The group the tab is in.</summary>
        public MdiTabGroup TabGroup { get; private set; }

        /// <summary>The text of the tab: the form's caption.</summary>
        public string Text
        {
            get { return this.Form.Text; }
        }
    }

    /// <summary>A group of tabs; one of them is selected.</summary>
    public class MdiTabGroup
    {
        private readonly List<MdiTab> tabs = new List<MdiTab>();
        private readonly MdiTabGroupsCollection tabGroups = new MdiTabGroupsCollection();

        /// <summary>The tabs of the group.</summary>
        public IList<MdiTab> Tabs
        {
            get { return this.tabs; }
        }

        /// <summary>The selected tab, null while the group has none.</summary>
        public MdiTab SelectedTab { get; internal set; }

        /// <summary>Whether the group holds nested groups.</summary>
        public bool HasTabGroups
        {
            get { return this.tabGroups.Count > 0; }
        }

        /// <summary>The nested groups.</summary>
        public MdiTabGroupsCollection TabGroups
        {
            get { return this.tabGroups; }
        }
    }

    /// <summary>A collection of tab groups.</summary>
    public class MdiTabGroupsCollection : IEnumerable
    {
        private readonly List<MdiTabGroup> items = new List<MdiTabGroup>();

        /// <summary>The number of groups.</summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>The group at the index.</summary>
        public MdiTabGroup this[int index]
        {
            get { return this.items[index]; }
        }

        internal void Add(MdiTabGroup group)
        {
            this.items.Add(group);
        }

        internal void Remove(MdiTabGroup group)
        {
            this.items.Remove(group);
        }

        /// <summary>Enumerates the groups.</summary>
        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    /// <summary>Data of tab events.</summary>
    public class MdiTabEventArgs : EventArgs
    {
        /// <summary>Makes the data.</summary>
        public MdiTabEventArgs(MdiTab tab)
        {
            this.Tab = tab;
        }

        /// <summary>The tab.</summary>
        public MdiTab Tab { get; private set; }
    }

    /// <summary>Data of cancelable tab events.</summary>
    public class CancelableMdiTabEventArgs : CancelEventArgs
    {
        /// <summary>Makes the data.</summary>
        public CancelableMdiTabEventArgs(MdiTab tab)
        {
            this.Tab = tab;
        }

        /// <summary>The tab.</summary>
        public MdiTab Tab { get; private set; }
    }

    /// <summary>Handles tab events.</summary>
    public delegate void MdiTabEventHandler(object sender, MdiTabEventArgs e);

    /// <summary>Handles cancelable tab events.</summary>
    public delegate void CancelableMdiTabEventHandler(object sender, CancelableMdiTabEventArgs e);

    /// <summary>Shows the MDI children of its MDI parent form as tabs.</summary>
    public class UltraTabbedMdiManager : Component
    {
        private readonly MdiTabGroupsCollection tabGroups = new MdiTabGroupsCollection();
        private readonly TabControl tabStrip = new TabControl { Dock = DockStyle.Top, Height = 22 };
        private Form mdiParent;
        private bool selecting;

        /// <summary>Makes the manager.</summary>
        public UltraTabbedMdiManager()
        {
            this.tabStrip.Visible = false;
            this.tabStrip.Selecting += this.OnTabStripSelecting;
        }

        /// <summary>Raised before a tab becomes the selected one; can be refused.</summary>
        public event CancelableMdiTabEventHandler TabSelecting;

        /// <summary>Raised after a tab became the selected one.</summary>
        public event MdiTabEventHandler TabSelected;

        /// <summary>Raised after a tab was closed.</summary>
        public event MdiTabEventHandler TabClosed;

        /// <summary>The MDI parent form whose children are shown as tabs.</summary>
        public Form MdiParent
        {
            get { return this.mdiParent; }
            set
            {
                if (this.mdiParent != null)
                {
                    this.mdiParent.MdiChildActivate -= this.OnMdiChildActivate;
                    this.mdiParent.Controls.Remove(this.tabStrip);
                }

                this.mdiParent = value;
                if (value != null)
                {
                    value.Controls.Add(this.tabStrip);
                    value.MdiChildActivate += this.OnMdiChildActivate;
                }
            }
        }

        /// <summary>The tab groups.</summary>
        public MdiTabGroupsCollection TabGroups
        {
            get { return this.tabGroups; }
        }

        /// <summary>Whether there is any tab group.</summary>
        public bool HasTabGroups
        {
            get { return this.tabGroups.Count > 0; }
        }

        /// <summary>The selected tab of the first group.</summary>
        public MdiTab ActiveTab
        {
            get { return this.tabGroups.Count == 0 ? null : this.tabGroups[0].SelectedTab; }
        }

        /// <summary>The tab of the form, null if the form has none.</summary>
        public MdiTab TabFromForm(Form form)
        {
            return this.tabGroups.Count == 0 ? null : this.tabGroups[0].Tabs.FirstOrDefault(t => t.Form == form);
        }

        private void OnMdiChildActivate(object sender, EventArgs e)
        {
            Form child = this.mdiParent.ActiveMdiChild;
            if (child == null || this.selecting)
            {
                return;
            }

            MdiTab tab = this.TabFromForm(child) ?? this.AddTab(child);
            this.Select(tab);
        }

        private MdiTab AddTab(Form child)
        {
            if (this.tabGroups.Count == 0)
            {
                this.tabGroups.Add(new MdiTabGroup());
            }

            MdiTabGroup group = this.tabGroups[0];
            var tab = new MdiTab(child, group);
            group.Tabs.Add(tab);
            this.tabStrip.TabPages.Add(new TabPage(child.Text) { Tag = tab });
            this.tabStrip.Visible = true;
            child.FormClosed += (s, e) => this.RemoveTab(tab);
            return tab;
        }

        private void RemoveTab(MdiTab tab)
        {
            MdiTabGroup group = tab.TabGroup;
            group.Tabs.Remove(tab);
            TabPage page = this.tabStrip.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == tab);
            if (page != null)
            {
                this.tabStrip.TabPages.Remove(page);
            }

            if (group.SelectedTab == tab)
            {
                group.SelectedTab = null;
            }

            if (group.Tabs.Count == 0)
            {
                this.tabGroups.Remove(group);
                this.tabStrip.Visible = false;
            }

            MdiTabEventHandler handler = this.TabClosed;
            if (handler != null)
            {
                handler(this, new MdiTabEventArgs(tab));
            }
        }

        private void Select(MdiTab tab)
        {
            MdiTabGroup group = tab.TabGroup;
            if (group.SelectedTab == tab)
            {
                return;
            }

            var args = new CancelableMdiTabEventArgs(tab);
            CancelableMdiTabEventHandler selectingHandler = this.TabSelecting;
            if (selectingHandler != null)
            {
                selectingHandler(this, args);
            }

            this.selecting = true;
            try
            {
                if (args.Cancel)
                {
                    if (group.SelectedTab != null)
                    {
                        group.SelectedTab.Form.Activate();
                    }

                    return;
                }

                group.SelectedTab = tab;
                TabPage page = this.tabStrip.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == tab);
                if (page != null)
                {
                    this.tabStrip.SelectedTab = page;
                }

                tab.Form.Activate();
            }
            finally
            {
                this.selecting = false;
            }

            MdiTabEventHandler selectedHandler = this.TabSelected;
            if (selectedHandler != null)
            {
                selectedHandler(this, new MdiTabEventArgs(tab));
            }
        }

        private void OnTabStripSelecting(object sender, TabControlCancelEventArgs e)
        {
            if (this.selecting || e.TabPage == null)
            {
                return;
            }

            var tab = (MdiTab)e.TabPage.Tag;
            this.Select(tab);
            e.Cancel = tab.TabGroup.SelectedTab != tab;
        }
    }
}
