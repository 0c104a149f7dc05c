using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;

namespace Torderel.Framework.PresentationModel
{
    /// <summary>
    /// Copies a property of a presentation (Text, Hint, Image, LargeImage) to a property of an object.
    /// </summary>
    public interface IPresentationBinding
    {
        /// <summary>Copies the value.</summary>
        void Update();
    }

    /// <summary>
    /// Adapts an element for a presentation binding.
    /// </summary>
    public interface IPresentationAdapter
    {
    }

    /// <summary>
    /// The text, hint and images shown for a key; read from the resource data "key_Text", "key_Hint",
    /// "key_Image" and "key_LargeImage" of the handler <see cref="ResourceDataHandlerRef"/>. Without such
    /// data the text stays empty, so the caller can give its own (e.g. the item name of a menu entry).
    /// </summary>
    public interface IPresentation : Collections.IKeyedObject
    {
        /// <summary>Gets or sets the key of the resource data handler.</summary>
        string ResourceDataHandlerRef { get; set; }

        /// <summary>Gets or sets the text.</summary>
        string Text { get; set; }

        /// <summary>Gets or sets the hint.</summary>
        string Hint { get; set; }

        /// <summary>Gets or sets the image.</summary>
        Image Image { get; set; }

        /// <summary>Gets or sets the large image.</summary>
        Image LargeImage { get; set; }

        /// <summary>Gets or sets whether the presented element is visible.</summary>
        bool Visible { get; set; }

        /// <summary>Reads the values from the resource data again and updates the bindings.</summary>
        void Update();

        /// <summary>Binds a property of the target to a property of the presentation.</summary>
        IPresentationBinding AddNewPresentationBinding(object target, string targetProperty, string presentationProperty);

        /// <summary>Removes a binding.</summary>
        void RemovePresentationBinding(IPresentationBinding binding);
    }

    /// <summary>
    /// Hands out presentations by key and closes shell windows.
    /// </summary>
    public interface IPresentationManager
    {
        /// <summary>Gets the presentations.</summary>
        ReadOnlyCollection<IPresentation> Presentations { get; }

        /// <summary>Raised when a presentation was added and its adding is published.</summary>
        event EventHandler<DataEventArgs<IPresentation>> PresentationAdded;

        /// <summary>Adds a presentation for the key (or returns the one there is).</summary>
        IPresentation AddNewPresentation(string key, UIWorkItem workItem);

        /// <summary>Adds a presentation for the key (or returns the one there is); raises
        /// <see cref="PresentationAdded"/> for a new one only when <paramref name="publishPresentationAdded"/> is true.</summary>
        IPresentation AddNewPresentation(string key, UIWorkItem workItem, bool publishPresentationAdded);

        /// <summary>Gets the presentation for the key, or null when there is none.</summary>
        IPresentation GetPresentation(string key, WorkItemModel.WorkItem workItem);

        /// <summary>Gets the presentation for the key read from the handler; creates it when there is none.</summary>
        IPresentation GetPresentation(string key, string resourceDataHandlerKey, UIWorkItem workItem);

        /// <summary>Reads every presentation again.</summary>
        void UpdatePresentations();

        /// <summary>Closes a shell workspace's window.</summary>
        void CloseShell(IShellWorkspace shellWorkspace);

        /// <summary>Lets the handler see the exceptions the UI thread does not handle.</summary>
        void RegisterThreadUnhandledExceptionHandler(System.Threading.ThreadExceptionEventHandler handler);
    }

    /// <summary>
    /// A presentation read from the resource data.
    /// </summary>
    public class Presentation : IPresentation
    {
        private readonly IResourceDataManager resourceDataManager;
        private readonly List<PresentationBinding> bindings = new List<PresentationBinding>();

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public Presentation(string key, IResourceDataManager resourceDataManager)
        {
            this.Key = key;
            this.resourceDataManager = resourceDataManager;
            this.Visible = true;
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public string ResourceDataHandlerRef { get; set; }

        /// <inheritdoc />
        public string Text { get; set; }

        /// <inheritdoc />
        public string Hint { get; set; }

        /// <inheritdoc />
        public Image Image { get; set; }

        /// <inheritdoc />
        public Image LargeImage { get; set; }

        /// <inheritdoc />
        public bool Visible { get; set; }

        /// <inheritdoc />
        public void Update()
        {
            if (this.resourceDataManager != null && this.ResourceDataHandlerRef != null)
            {
                this.Text = this.resourceDataManager.Get<string>(this.Key + "_Text", this.ResourceDataHandlerRef) ?? this.Text;
                this.Hint = this.resourceDataManager.Get<string>(this.Key + "_Hint", this.ResourceDataHandlerRef) ?? this.Hint;
                this.Image = this.resourceDataManager.Get<Image>(this.Key + "_Image", this.ResourceDataHandlerRef) ?? this.Image;
                this.LargeImage = this.resourceDataManager.Get<Image>(this.Key + "_LargeImage", this.ResourceDataHandlerRef) ?? this.LargeImage;
            }

            foreach (PresentationBinding binding in this.bindings.ToList())
            {
                binding.Update();
            }
        }

        /// <inheritdoc />
        public IPresentationBinding AddNewPresentationBinding(object target, string targetProperty, string presentationProperty)
        {
            var binding = new PresentationBinding(this, target, targetProperty, presentationProperty);
            this.bindings.Add(binding);
            binding.Update();
            return binding;
        }

        /// <inheritdoc />
        public void RemovePresentationBinding(IPresentationBinding binding)
        {
            this.bindings.Remove(binding as PresentationBinding);
        }

        private sealed class PresentationBinding : IPresentationBinding
        {
            private readonly IPresentation presentation;
            private readonly object target;
            private readonly string targetProperty;
            private readonly string presentationProperty;

            public PresentationBinding(IPresentation presentation, object target, string targetProperty, string presentationProperty)
            {
                this.presentation = presentation;
                this.target = target;
                this.targetProperty = targetProperty;
                this.presentationProperty = presentationProperty;
            }

            public void Update()
            {
                var source = typeof(IPresentation).GetProperty(this.presentationProperty);
                var sink = this.target == null ? null : this.target.GetType().GetProperty(this.targetProperty);
                if (source != null && sink != null && sink.CanWrite && sink.PropertyType.IsAssignableFrom(source.PropertyType))
                {
                    sink.SetValue(this.target, source.GetValue(this.presentation, null), null);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the presentations by key.
    /// </summary>
    [Service(typeof(IPresentationManager))]
    public class PresentationManager : IPresentationManager
    {
        private readonly Dictionary<string, IPresentation> presentations = new Dictionary<string, IPresentation>();

        /// <summary>Gets or sets the resource data manager the presentations read from.</summary>
        [ServiceDependency(Required = false)]
        public IResourceDataManager ResourceDataManager { get; set; }

        /// <inheritdoc />
        public ReadOnlyCollection<IPresentation> Presentations
        {
            get { return this.presentations.Values.ToList().AsReadOnly(); }
        }

        /// <inheritdoc />
        public event EventHandler<DataEventArgs<IPresentation>> PresentationAdded;

        /// <inheritdoc />
        public IPresentation AddNewPresentation(string key, UIWorkItem workItem)
        {
            return this.AddNewPresentation(key, workItem, true);
        }

        /// <inheritdoc />
        public IPresentation AddNewPresentation(string key, UIWorkItem workItem, bool publishPresentationAdded)
        {
            IPresentation presentation;
            if (!this.presentations.TryGetValue(key, out presentation))
            {
                presentation = new Presentation(key, this.ResourceDataManager);
                this.presentations.Add(key, presentation);
                var handler = this.PresentationAdded;
                if (publishPresentationAdded && handler != null)
                {
                    handler(this, new DataEventArgs<IPresentation>(presentation));
                }
            }

            return presentation;
        }

        /// <inheritdoc />
        public IPresentation GetPresentation(string key, WorkItemModel.WorkItem workItem)
        {
            IPresentation presentation;
            return key != null && this.presentations.TryGetValue(key, out presentation) ? presentation : null;
        }

        /// <inheritdoc />
        /// <remarks>Without a key there is no presentation (null).</remarks>
        public IPresentation GetPresentation(string key, string resourceDataHandlerKey, UIWorkItem workItem)
        {
            if (key == null)
            {
                return null;
            }

            IPresentation presentation = this.AddNewPresentation(key, workItem);
            if (presentation.ResourceDataHandlerRef != resourceDataHandlerKey)
            {
                presentation.ResourceDataHandlerRef = resourceDataHandlerKey;
                presentation.Update();
            }

            return presentation;
        }

        /// <inheritdoc />
        public void UpdatePresentations()
        {
            foreach (IPresentation presentation in this.presentations.Values.ToList())
            {
                presentation.Update();
            }
        }

        /// <inheritdoc />
        public void RegisterThreadUnhandledExceptionHandler(System.Threading.ThreadExceptionEventHandler handler)
        {
            Application.ThreadException += handler;
        }

        /// <inheritdoc />
        public void CloseShell(IShellWorkspace shellWorkspace)
        {
            if (shellWorkspace != null)
            {
                shellWorkspace.CloseShell();
            }
        }
    }
}
