using Torderel.Framework.PresentationModel;

namespace Torderel.Framework
{
    /// <summary>
    /// The presentation of an item the user placed in a customized tree or menu: besides text and image it
    /// names the action the item runs, how that action opens and whether the image is always shown.
    /// </summary>
    public class CustomizePresentation : Presentation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomizePresentation"/> class.
        /// </summary>
        /// <param name="key">The key of the presentation, or null.</param>
        public CustomizePresentation(string key)
            : base(key, null)
        {
        }

        /// <summary>
        /// Gets or sets the key of the action the item runs.
        /// </summary>
        public string ActionKey { get; set; }

        /// <summary>
        /// Gets or sets the modes the action is opened in (for example "e").
        /// </summary>
        public string OpenMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the image is shown even where images are hidden.
        /// </summary>
        public bool ForceImage { get; set; }
    }
}
