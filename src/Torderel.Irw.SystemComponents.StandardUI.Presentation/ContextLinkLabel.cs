/*
 * Shows one context link as a panel holding a single ExtendedLinkLabel, and connects that label to
 * the action model and the presentation model. The constructor stores its collaborators, builds
 * and skins the label, then binds the action (source, action, target adapter, status binding)
 * before binding a presentation for the label text and tooltip. Action status arrives through
 * IActionStatusAdapter.Update, which copies four flags into private properties; their setters
 * recompute the panel's Enabled and Visible only when a value really changes. A click raises
 * BeforeLinkClicked and then LinkClicked, but only while the flags allow it. Items created here
 * are recorded in the ActionItemsRemover, which Dispose asks to remove them by action key.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Collections;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.Skinning;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;

    /// <summary>
    /// ContextLinkLabel.
    /// </summary>
    internal sealed class ContextLinkLabel : Panel, IActionStatusAdapter, IKeyedObject
    {
        /// <summary>
        /// Default Height des ContextLinkLabels.
        /// </summary>
        private const int DefaultHeight = 18;

        /// <summary>
        /// Damit ein ::Torderel::Framework::ActionModel::IActionTargetAdapter nicht gewrappt werden muss.
        /// </summary>
        private bool actionAccessDenied;

        /// <summary>
        /// Flag for when Action is Enabled.
        /// </summary>
        private bool actionEnabled;

        /// <summary>
        /// Lvar für das Entfernen von Action-Elementen aus der ActionSourceHost.
        /// </summary>
        private ActionItemsRemover actionItemsRemover;

        /// <summary>
        /// Flag for when an Action is Locked.
        /// </summary>
        private bool actionLocked;

        /// <summary>
        /// Lvar für den ActionManager.
        /// </summary>
        private IActionManager actionManager;

        /// <summary>
        /// Lvar für die Action-Präsentation.
        /// </summary>
        private IPresentation actionPresentation;

        /// <summary>
        /// Lvar für die Action-PresentationBinding Hint.
        /// </summary>
        private IPresentationBinding actionPresentationBindingHint;

        /// <summary>
        /// Lvar für die Action-PresentationBinding Text.
        /// </summary>
        private IPresentationBinding actionPresentationBindingText;

        /// <summary>
        /// Lvar für den ActionSourceHost.
        /// </summary>
        private IActionSourceHost actionSourceHost;

        /// <summary>
        /// Lvar für den ActionTargetAdapter.
        /// </summary>
        private IActionTargetAdapter actionTargetAdapter;

        /// <summary>
        /// Damit ein ::Torderel::Framework::ActionModel::IActionTargetAdapter nicht gewrappt werden muss.
        /// </summary>
        private bool actionVisible;

        /// <summary>
        /// Lvar für den ContextLink.
        /// </summary>
        private IContextLink contextLink;

        /// <summary>
        /// Lvar für das LinkLabel.
        /// </summary>
        private ExtendedLinkLabel label;

        /// <summary>
        /// Lvar für die Presentation.
        /// </summary>
        private IPresentation presentation;

        /// <summary>
        /// Lvar für die PresentationBinding Hint.
        /// </summary>
        private IPresentationBinding presentationBindingHint;

        /// <summary>
        /// Lvar für die PresentationBinding Text.
        /// </summary>
        private IPresentationBinding presentationBindingText;

        /// <summary>
        /// Lvar für den PresentationManager.
        /// </summary>
        private IPresentationManager presentationManager;

        /// <summary>
        /// Lvar für den SkinningManager.
        /// </summary>
        private ISkinningManager skinningManager;

        /// <summary>
        /// Lvar für die ToolTip-Komponente.
        /// </summary>
        private ToolTip toolTip;

        /// <summary>
        /// Lvar für das UIWorkItem.
        /// </summary>
        private UIWorkItem workItem;

        /// <summary>
        /// dispose-flag.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextLinkLabel" /> class.
        /// </summary>
        /// <param name="contextLink">Neues ContextLink.</param>
        /// <param name="workItem">UIWorkItem für den Container des ContextLinks.</param>
        /// <param name="actionManager">ActionManager.</param>
        /// <param name="actionSourceHost">ActionSourceHost.</param>
        /// <param name="actionItemsRemover">ActionItemsRemover.</param>
        /// <param name="presentationManager">PresentationManager.</param>
        /// <param name="skinningManager">SkinningManager.</param>
        public ContextLinkLabel(
            IContextLink contextLink,
            UIWorkItem workItem,
            IActionManager actionManager,
            IActionSourceHost actionSourceHost,
            ActionItemsRemover actionItemsRemover,
            IPresentationManager presentationManager,
            ISkinningManager skinningManager)
            : this(
            contextLink,
            workItem,
            actionManager,
            actionSourceHost,
            actionItemsRemover,
            presentationManager,
            skinningManager,
            false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextLinkLabel" /> class.
        /// </summary>
        /// <param name="contextLink">Neues ContextLink.</param>
        /// <param name="workItem">UIWorkItem für den Container des ContextLinks.</param>
        /// <param name="actionManager">ActionManager.</param>
        /// <param name="actionSourceHost">ActionSourceHost.</param>
        /// <param name="actionItemsRemover">ActionItemsRemover.</param>
        /// <param name="presentationManager">PresentationManager.</param>
        /// <param name="skinningManager">SkinningManager.</param>
        /// <param name="isDefaultLink">is this link the context link group default link.</param>
        public ContextLinkLabel(
            IContextLink contextLink,
            UIWorkItem workItem,
            IActionManager actionManager,
            IActionSourceHost actionSourceHost,
            ActionItemsRemover actionItemsRemover,
            IPresentationManager presentationManager,
            ISkinningManager skinningManager,
            bool isDefaultLink)
            : base()
        {
            // The fields are stored before anything else because the binding methods called below
            // read them; none of the arguments is checked, and contextLink and skinningManager are
            // dereferenced directly in this constructor.
            this.contextLink = contextLink;
            this.workItem = workItem;
            this.actionManager = actionManager;
            this.actionSourceHost = actionSourceHost;
            this.actionItemsRemover = actionItemsRemover;
            this.presentationManager = presentationManager;
            this.skinningManager = skinningManager;

            // The label is named after the context link key, which is also the key this panel
            // exposes through IKeyedObject.
            this.label = new ExtendedLinkLabel
            {
                Margin = new Padding(0),
                Height = DefaultHeight,
                Name = contextLink.Key,
                UseDefaultImageContent = true
            };
            // Clicks go through OnLinkClicked, which checks the action flags before raising any
            // event of this panel.
            this.label.LinkClicked += OnLinkClicked;

            if (isDefaultLink)
            {
                // The bold font is derived from the panel's Font, not the label's, the same way
                // the IsDefaultLink setter does it.
                this.label.Font = new Font(Font, FontStyle.Bold);
            }

            // The skin is applied to the label only, and Dispose releases it from the label before
            // disposing it.
            this.skinningManager.ApplySkin(this.label);

            // With zero margin and GrowAndShrink auto size, the panel takes the size of the label
            // it contains.
            Margin = new Padding(0);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            Controls.Add(this.label);

            // The tooltip text is read and written through the ToolTip property, which is also the
            // target of the Hint presentation binding.
            this.toolTip = new ToolTip();

            // Action binding runs first so Action and the status flags are set before the
            // presentation is bound. The two calls after it apply the current flags explicitly,
            // because the setters only react to a change. With no status update at all every flag
            // stays false, so the panel ends up disabled and hidden.
            DoTheActionBinding();
            DoThePresentationBinding();
            OnActionEnabledChanged();
            OnActionVisibleChanged();
        }

        /// <summary>
        /// Event for BeforeLinkClicked will be raised before firing LinkClicked.
        /// </summary>
        public event EventHandler BeforeLinkClicked;

        /// <summary>
        /// Event for LinkClicked.
        /// </summary>
        public event EventHandler LinkClicked;

        /// <summary>
        /// Damit ein ::Torderel::Framework::ActionModel::IActionTargetAdapter nicht gewrappt werden muss.
        /// </summary>
        public bool ActionAccessDenied
        {
            // Reports the access-denied flag last copied from the action status.
            get
            {
                return this.actionAccessDenied;
            }

            set
            {
                // Only a real change recomputes visibility, so setting the same value again does
                // nothing.
                if (this.actionAccessDenied != value)
                {
                    this.actionAccessDenied = value;
                    OnActionVisibleChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether action system interaction is active.
        /// </summary>
        private bool ActionLocked
        {
            get
            {
                return this.actionLocked;
            }

            set
            {
                // The locked flag affects only visibility here, although OnLinkClicked also checks
                // it.
                if (this.actionLocked != value)
                {
                    this.actionLocked = value;
                    OnActionVisibleChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Action is enabled.
        /// </summary>
        private bool ActionEnabled
        {
            get
            {
                return this.actionEnabled;
            }

            set
            {
                // Only this flag drives the panel's Enabled state.
                if (this.actionEnabled != value)
                {
                    this.actionEnabled = value;
                    OnActionEnabledChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Action is visible.
        /// </summary>
        private bool ActionVisible
        {
            get
            {
                return this.actionVisible;
            }

            set
            {
                // Visibility is recomputed from all three flags, not from this one alone.
                if (this.actionVisible != value)
                {
                    this.actionVisible = value;
                    OnActionVisibleChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether link is shown bold.
        /// </summary>
        public bool IsDefaultLink
        {
            get
            {
                // The value comes from the label's current font, so whatever last set that font
                // decides the result.
                return label.Font.Bold;
            }

            set
            {
                // A new font is built from the panel's Font on every set and replaces the label's
                // font.
                label.Font = new Font(Font, value ? FontStyle.Bold : FontStyle.Regular);
            }
        }

        /// <summary>
        /// Gets or sets the ToolTip.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
        public string ToolTip
        {
            get
            {
                // The tooltip text is stored per control, and this property uses the label as that
                // control.
                return toolTip.GetToolTip(label);
            }

            set
            {
                // The presentation binding writes the Hint into this setter, so hints appear as
                // the label's tooltip.
                toolTip.SetToolTip(label, value);
            }
        }

        /// <summary>
        /// Gets the ContextLink object.
        /// </summary>
        public IContextLink ContextLink
        {
            get { return contextLink; }
        }

        /// <summary>
        /// Gets the key that identifies the instance of a class.
        /// </summary>
        string IKeyedObject.Key
        {
            // This is the same key that was used for the label's Name.
            get { return contextLink.Key; }
        }

        /// <summary>
        /// Gets the Action.
        /// </summary>
        public IAction Action { get; private set; }

        /// <summary>
        /// Gets the object that this adapter adapts.
        /// </summary>
        public object Adaptee
        {
            // The adapter adapts the panel itself, which is also the object passed to
            // AddNewActionStatusBinding.
            get { return this; }
        }

        /// <summary>
        /// Dispose-Methode.
        /// </summary>
        /// <param name="disposing">Dispose-flag.</param>
        protected override void Dispose(bool disposing)
        {
            // The disposed flag makes a second Dispose call skip the cleanup; with disposing false
            // only the base class runs.
            if (disposing && !this.disposed)
            {
                this.disposed = true;

                if (this.label != null)
                {
                    // The click handler is detached before the label is disposed and set to null.
                    this.label.LinkClicked -= OnLinkClicked;
                    if (this.skinningManager != null)
                    {
                        // The skin is released while the label still exists, and the reference is
                        // then cleared.
                        this.skinningManager.ReleaseSkin(this.label);
                        this.skinningManager = null;
                    }
                    this.label.Dispose();
                    this.label = null;
                }

                // Only one of the two presentation paths is set by DoThePresentationBinding, so
                // each pair of bindings is removed only when its presentation exists.
                if (this.presentation != null)
                {
                    // Removing the bindings stops the presentation from writing Text and Hint into
                    // controls that are being disposed.
                    this.presentation.RemovePresentationBinding(this.presentationBindingText);
                    this.presentation.RemovePresentationBinding(this.presentationBindingHint);
                    this.presentation = null;
                }

                if (this.actionPresentation != null)
                {
                    // Same cleanup as above, for the presentation that was found or created by
                    // action key.
                    this.actionPresentation.RemovePresentationBinding(this.actionPresentationBindingText);
                    this.actionPresentation.RemovePresentationBinding(this.actionPresentationBindingHint);
                    this.actionPresentation = null;
                }

                if (this.actionTargetAdapter != null)
                {
                    // Disconnecting stops the adapter from mapping this panel's LinkClicked event
                    // to the action.
                    this.actionTargetAdapter.Disconnect();
                    this.actionTargetAdapter = null;
                }

                if (this.actionItemsRemover != null)
                {
                    // This must run before contextLink is cleared further down, because the action
                    // key comes from it.
                    if (this.ContextLink != null)
                    {
                        // Per the remover's shown code, this removes the target and status
                        // bindings recorded for the first source matching this key, then every
                        // recorded source with that key from the host, and logs any exception as a
                        // warning.
                        this.actionItemsRemover.RemoveAddedActionItem(this.ContextLink.ActionKey);
                    }

                    this.actionItemsRemover = null;
                }

                if (this.toolTip != null)
                {
                    // RemoveAll clears the tooltip texts that were set on the label.
                    this.toolTip.RemoveAll();
                    this.toolTip = null;
                }

                // Subscribers of BeforeLinkClicked are dropped together with the references to the
                // shared services.
                this.BeforeLinkClicked = null;
                this.contextLink = null;
                this.workItem = null;
                this.actionManager = null;
                this.actionSourceHost = null;
                this.presentationManager = null;
            }

            // The base Panel dispose also disposes its child controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Notify LinkClicked event.
        /// </summary>
        private void NotifyLinkClicked()
        {
            // The handler is copied to a local so it cannot become null between the check and the
            // call.
            EventHandler handler = this.LinkClicked;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// PresentationBinding.
        /// </summary>
        private void DoThePresentationBinding()
        {
            // When a PresentationKey is set, the presentation is looked up by that key and kept in
            // presentation; otherwise it is looked up by ActionKey and kept in actionPresentation,
            // which Dispose handles separately.
            if (!string.IsNullOrEmpty(contextLink.PresentationKey))
            {
                // The presentation is looked up first and created only when none exists, and
                // ResourceDataHandlerRef is set only on a newly created one.
                presentation = presentationManager.GetPresentation(contextLink.PresentationKey, workItem);
                if (presentation == null)
                {
                    presentation = presentationManager.AddNewPresentation(contextLink.PresentationKey, workItem);
                    presentation.ResourceDataHandlerRef = contextLink.PresentationResourceDataKey;
                }

                if (presentation == null)
                {
                    Tracer.Error(TraceCategories.Default, "No Presentations found!");
                }
                else
                {
                    Tracer.Verbose(TraceCategories.Default, "No Presentation for Action {0} found", this.contextLink.ActionKey);
                }

                // All of the settings below are skipped when no presentation could be obtained.
                if (presentation != null)
                {
                    // Update is called only while the text is empty; if it is still empty, the key
                    // is shown, so PresentationKey "X" without resource text gives the label text
                    // "X".
                    if (string.IsNullOrEmpty(presentation.Text))
                    {
                        presentation.Update();
                    }

                    if (string.IsNullOrEmpty(presentation.Text))
                    {
                        presentation.Text = contextLink.PresentationKey;
                    }

                    // A null or empty hint becomes string.Empty, so the tooltip binding always
                    // receives a string.
                    if (string.IsNullOrEmpty(presentation.Hint))
                    {
                        presentation.Hint = string.Empty;
                    }

                    // The presentation image replaces the default image content only when the link
                    // asks for it and the presentation actually has an image.
                    if (contextLink != null && contextLink.UsePresentationImage && presentation.Image != null)
                    {
                        this.label.UseDefaultImageContent = false;
                        this.label.ImageContent = presentation.Image;
                    }

                    // Binds the label's Text to the presentation's Text, and this panel's ToolTip
                    // property to the presentation's Hint.
                    presentationBindingText =
                        presentation.AddNewPresentationBinding(label, "Text", "Text");
                    presentationBindingHint =
                        presentation.AddNewPresentationBinding(this, "ToolTip", "Hint");
                }
                else
                {
                    Tracer.Warning(TraceCategories.Default, "ContextLinkLabel Action {0} Could not create Presentation for PresentationKey", contextLink.ActionKey);
                }
            }
            else
            {
                // On this path Update is always called, not only when the text is empty, and the
                // action key becomes the fallback text.
                actionPresentation = presentationManager.GetPresentation(contextLink.ActionKey, workItem);
                if (actionPresentation == null)
                {
                    actionPresentation = presentationManager.AddNewPresentation(contextLink.ActionKey, workItem);
                    actionPresentation.ResourceDataHandlerRef = contextLink.PresentationResourceDataKey;
                }

                if (actionPresentation != null)
                {
                    actionPresentation.Update();
                    if (string.IsNullOrEmpty(actionPresentation.Text))
                    {
                        actionPresentation.Text = contextLink.ActionKey;
                    }

                    if (string.IsNullOrEmpty(actionPresentation.Hint))
                    {
                        actionPresentation.Hint = string.Empty;
                    }

                    actionPresentationBindingText =
                        actionPresentation.AddNewPresentationBinding(this.label, "Text", "Text");
                    actionPresentationBindingHint =
                        actionPresentation.AddNewPresentationBinding(this, "ToolTip", "Hint");
                }
                else
                {
                    // Without an action presentation no bindings are made, so the label keeps its
                    // empty text.
                    Tracer.Error(TraceCategories.Default, "No Presentation for Key {0} found!", contextLink.ActionKey);
                }
            }
        }

        /// <summary>
        /// Action-Binding.
        /// </summary>
        private void DoTheActionBinding()
        {
            // The action source is looked up first; only a source created here is recorded in the
            // remover, so removal later takes away only sources this path added.
            var actionSource = this.actionSourceHost.GetActionSource(contextLink.ActionKey);
            if (actionSource == null)
            {
                actionSource = actionSourceHost.AddNewActionSource(contextLink.ActionKey);
                if (this.actionItemsRemover != null)
                {
                    this.actionItemsRemover.AddActionSource(actionSource);
                }
            }

            if (actionSource != null)
            {
                // The action is reused when it exists and created under the same key otherwise.
                this.Action = this.actionManager.GetAction(contextLink.ActionKey) ?? this.actionManager.AddNewAction(contextLink.ActionKey);
                // The adapter is given this panel, the action key and the event name LinkClicked,
                // which is how a click reaches the action; Dispose disconnects it.
                this.actionTargetAdapter =
                    new ActionTargetAdapterWithEventMapping(
                        this.actionManager,
                        contextLink.ActionKey,
                        this,
                        "LinkClicked");
                var actionTargetBinding =
                    actionSource.AddNewActionTargetBinding(actionTargetAdapter);

                // The status binding and the initial status update happen only when a target
                // binding was returned and a remover exists; otherwise the flags keep their false
                // defaults.
                if (actionTargetBinding != null && this.actionItemsRemover != null)
                {
                    this.actionItemsRemover.AddActionTargetBinding(actionSource, actionTargetBinding);

                    var actionStatusBinding =
                        actionSource.AddNewActionStatusBinding(this);
                    if (actionStatusBinding != null)
                    {
                        this.actionItemsRemover.AddActionStatusBinding(actionSource, actionStatusBinding);
                    }

                    ((IActionStatusAdapter)this).Update();

                    // Called explicitly because the status update only calls these handlers for
                    // flags whose value changed.
                    OnActionEnabledChanged();
                    OnActionVisibleChanged();
                }
            }
            else
            {
                // Without an action source, Action and the target adapter stay null, and clicks
                // are ignored because every flag stays false.
                Tracer.Error(TraceCategories.Default, "Could not create ActionSource for {0}", contextLink.ActionKey);
            }
        }

        /// <summary>
        /// Notify BeforeLinkClicked event.
        /// </summary>
        private void NotifyBeforeLinkClicked()
        {
            // Same local-copy pattern as NotifyLinkClicked.
            EventHandler handler = this.BeforeLinkClicked;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Update Action Status.
        /// </summary>
        void IActionStatusAdapter.Update()
        {
            // Without an action or a status the flags keep their current values.
            if (this.Action == null)
            {
                return;
            }

            var actionStatus = this.Action.Status;
            if (actionStatus == null)
            {
                return;
            }

            // Each setter reacts only to a real change, so visibility can be recomputed up to
            // three times during one update.
            this.ActionAccessDenied = actionStatus.AccessDenied;
            this.ActionEnabled = actionStatus.Executable;
            this.ActionLocked = actionStatus.Locked;
            this.ActionVisible = actionStatus.Visible;
        }

        /// <summary>
        /// OnActionEnabledChanged.
        /// </summary>
        private void OnActionEnabledChanged()
        {
            // The panel's Enabled state mirrors the executable flag of the action status.
            Enabled = ActionEnabled;
        }

        /// <summary>
        /// OnActionVisibleChanged.
        /// </summary>
        private void OnActionVisibleChanged()
        {
            // The panel shows only when access is allowed, the action is not locked and the status
            // says visible; for example Visible true with Locked true keeps it hidden.
            Visible = !ActionAccessDenied && !ActionLocked && ActionVisible;
        }

        /// <summary>
        /// Behandelt das Klicken des Links.
        /// </summary>
        /// <param name="sender">EventSender.</param>
        /// <param name="e">EventArgs.</param>
        private void OnLinkClicked(object sender, EventArgs e)
        {
            // A click is handled only under the visibility conditions and, in addition, when the
            // action is executable.
            if (ActionEnabled && !ActionAccessDenied && !ActionLocked && ActionVisible)
            {
                // The label stays marked as activated while the handlers run, and the finally
                // block resets the mark even if a handler throws.
                this.label.Activated = true;

                try
                {
                    // BeforeLinkClicked is raised first, so its subscribers run before the
                    // LinkClicked event that the action adapter listens to.
                    NotifyBeforeLinkClicked();

                    NotifyLinkClicked();
                }
                finally
                {
                    // A handler may have disposed this panel, which sets the label to null, so the
                    // reset checks for it first.
                    if (this.label != null)
                    {
                        this.label.Activated = false;
                    }
                }
            }
        }
    }
}
