/*
 * Lists help links for a tree of controls in a scrolling single column. Setting RootControl
 * rebuilds the list. RefreshHelpPanels walks the root and every nested control depth-first and
 * asks the work item's help manager for each control's help adapter. It collects the help ids of
 * the object and its sub-objects and adds a LinkLabel for every help link they carry. Clicking a
 * link executes that help link with the control it was found on.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// The help explorer's tool window (<see cref="Workflow.HelpExplorerWorkItem"/>): a link for every help link
    /// that the help data assigns to the root control or a control below it; a link shows its help.
    /// </summary>
    [SmartPart(typeof(IHelpExplorerView))]
    public class HelpExplorerView : UserControlBase, IHelpExplorerView
    {
        /// <summary>
        /// Top-down flow without wrapping stacks the links in one column, and AutoScroll handles
        /// overflow.
        /// </summary>
        private readonly FlowLayoutPanel helpPanels = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        private object rootControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpExplorerView"/> class.
        /// </summary>
        public HelpExplorerView()
        {
            this.Controls.Add(this.helpPanels);
        }

        /// <inheritdoc />
        [Browsable(false)]
        public object RootControl
        {
            get
            {
                return this.rootControl;
            }

            set
            {
                this.rootControl = value;
                this.RefreshHelpPanels();
            }
        }

        /// <inheritdoc />
        [Browsable(false)]
        public bool IsAdapter
        {
            get { return false; }
        }

        /// <inheritdoc />
        [Browsable(false)]
        public object PlatformObject
        {
            get { return this; }
        }

        /// <inheritdoc />
        [Browsable(false)]
        public string Key { get; private set; }

        /// <inheritdoc />
        public override void OnBuiltUp(string id)
        {
            // Key is set before the base build-up runs.
            this.Key = id;
            base.OnBuiltUp(id);
        }

        /// <inheritdoc />
        public void RefreshHelpPanels()
        {
            // Old links are removed first, so a refresh without a help manager or without a
            // Control root leaves the panel empty.
            this.helpPanels.Controls.Clear();
            IHelpManager helpManager = this.WorkItem == null ? null : this.WorkItem.Services.Get<IHelpManager>();
            var root = this.rootControl as Control;
            if (helpManager == null || root == null)
            {
                return;
            }

            foreach (Control control in Descendants(root))
            {
                IHelpObjectAdapter adapter = helpManager.GetHelpObjectAdapter(control);
                // For example, an adapter with ObjectHelpId "a" and sub-objects "b" and "c" yields
                // the keys a, b, c. Keys for which GetHelpInfo returns null are dropped on the
                // next line.
                IEnumerable<string> helpKeys = adapter == null ? Enumerable.Empty<string>()
                    : new[] { adapter.ObjectHelpId }.Concat(adapter.SubObjectHelpInfos.Select(i => i.ObjectHelpId));
                foreach (IHelpLinkRef linkRef in helpKeys.Select(helpManager.GetHelpInfo).Where(i => i != null).SelectMany(i => i.HelpLinkRefs))
                {
                    IHelpLink helpLink = linkRef.HelpLink;
                    if (helpLink == null)
                    {
                        continue;
                    }

                    // The text falls back from the reference's presentation text to the link's
                    // own, then to the link's value.
                    var link = new LinkLabel { AutoSize = true, Text = linkRef.PresentationRef ?? helpLink.PresentationRef ?? helpLink.Value, Tag = helpLink };
                    // Each link's handler keeps its own control and help link.
                    Control helpObject = control;
                    link.LinkClicked += (sender, e) => helpLink.Execute(new HelpObjectInfo(helpObject));
                    this.helpPanels.Controls.Add(link);
                }
            }
        }

        /// <summary>
        /// Walks the tree in pre-order: the control first, then each child's whole subtree in
        /// Controls order. The recursion goes as deep as the controls are nested.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control control)
        {
            yield return control;
            foreach (Control child in control.Controls)
            {
                foreach (Control descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
