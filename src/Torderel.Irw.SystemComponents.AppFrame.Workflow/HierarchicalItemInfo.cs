namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Drawing;

    using Torderel.Framework.Collections;
    using Torderel.Framework.PresentationModel;

    /// <summary>
    /// The entry of the overview tree: the presentation of the item (text, hint and images come from
    /// the presentation it wraps) together with its action, open modes, category and status adapter.
    /// It serves as the item's <see cref="HierarchicalCollectionItem.Data"/> and, for items whose
    /// presentation it replaces, as their <see cref="HierarchicalCollectionItem.Presentation"/>.
    /// </summary>
    internal sealed class HierarchicalItemInfo : IPresentation, IHierarchicalItemInfo, IDisposable
    {
        private readonly IPresentation presentation;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="actionKey">The action the entry runs.</param>
        /// <param name="item">The tree item of the entry.</param>
        /// <param name="presentation">The presentation the entry shows.</param>
        /// <param name="category">The category of the overview the entry belongs to.</param>
        /// <param name="forceImage">Whether the entry shows its own image instead of the action's.</param>
        public HierarchicalItemInfo(string actionKey, HierarchicalCollectionItem item, IPresentation presentation, ApplicationAreaCategory category, bool forceImage)
        {
            this.ActionKey = actionKey;
            this.Item = item;
            this.presentation = presentation;
            this.Category = category;
            this.ForceImage = forceImage;
            this.Key = presentation != null ? presentation.Key : actionKey;
            this.Enabled = true;
        }

        /// <summary>Gets the tree item of the entry.</summary>
        public HierarchicalCollectionItem Item { get; private set; }

        /// <summary>Gets or sets the key of the entry.</summary>
        public string Key { get; set; }

        /// <inheritdoc />
        public string ActionKey { get; private set; }

        /// <inheritdoc />
        public ActionStatusAdapterHierarchicalItem ActionStatusAdapter { get; set; }

        /// <inheritdoc />
        public string OpenModes { get; set; }

        /// <inheritdoc />
        public ApplicationAreaCategory Category { get; set; }

        /// <summary>Gets whether the entry shows its own image instead of the action's.</summary>
        public bool ForceImage { get; private set; }

        /// <summary>Gets or sets the data the application attached to the entry.</summary>
        public object Tag { get; set; }

        /// <inheritdoc />
        public bool Enabled { get; set; }

        /// <inheritdoc />
        public bool Visible
        {
            get { return this.presentation != null && this.presentation.Visible; }
            set
            {
                if (this.presentation != null)
                {
                    this.presentation.Visible = value;
                }
            }
        }

        /// <inheritdoc />
        public string ResourceDataHandlerRef
        {
            get { return this.presentation != null ? this.presentation.ResourceDataHandlerRef : null; }
            set { this.presentation.ResourceDataHandlerRef = value; }
        }

        /// <inheritdoc />
        public string Text
        {
            get { return this.presentation != null ? this.presentation.Text : this.Key; }
            set { this.presentation.Text = value; }
        }

        /// <inheritdoc />
        public string Hint
        {
            get { return this.presentation != null ? this.presentation.Hint : null; }
            set { this.presentation.Hint = value; }
        }

        /// <inheritdoc />
        public Image Image
        {
            get { return this.presentation != null ? this.presentation.Image : null; }
            set { this.presentation.Image = value; }
        }

        /// <inheritdoc />
        public Image LargeImage
        {
            get { return this.presentation != null ? this.presentation.LargeImage : null; }
            set { this.presentation.LargeImage = value; }
        }

        /// <inheritdoc />
        public void Update()
        {
            if (this.presentation != null)
            {
                this.presentation.Update();
            }
        }

        /// <inheritdoc />
        public IPresentationBinding AddNewPresentationBinding(object target, string targetProperty, string presentationProperty)
        {
            return this.presentation.AddNewPresentationBinding(target, targetProperty, presentationProperty);
        }

        /// <inheritdoc />
        public void RemovePresentationBinding(IPresentationBinding binding)
        {
            this.presentation.RemovePresentationBinding(binding);
        }

        /// <summary>
        /// Releases the status adapter of the entry.
        /// </summary>
        public void Dispose()
        {
            if (this.ActionStatusAdapter != null)
            {
                this.ActionStatusAdapter.Dispose();
                this.ActionStatusAdapter = null;
            }
        }
    }
}
