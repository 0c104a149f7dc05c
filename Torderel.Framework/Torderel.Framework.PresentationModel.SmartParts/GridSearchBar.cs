using System;
using System.Windows.Forms;
using Torderel.Framework.EventModel;

namespace Torderel.Framework.PresentationModel.SmartParts
{
    /// <summary>
    /// The search bar of a <see cref="ListBrowserSmartPart"/> seen as an <see cref="IGridSearchSmartPart"/>: its text
    /// box, its prompt label and the list browser's search columns.
    /// </summary>
    public class GridSearchBar : IGridSearchSmartPart
    {
        private readonly TextBox searchBox;
        private readonly Label prompt;
        private readonly Func<string[]> searchColumnKeys;

        /// <summary>
        /// Initializes a new instance over the search bar's controls.
        /// </summary>
        public GridSearchBar(TextBox searchBox, Label prompt, Func<string[]> searchColumnKeys)
        {
            this.searchBox = searchBox;
            this.prompt = prompt;
            this.searchColumnKeys = searchColumnKeys;
            this.searchBox.TextChanged += (sender, e) =>
            {
                var handler = this.SimpleSearchTextChanged;
                if (handler != null)
                {
                    handler(this, new DataEventArgs<string>(this.searchBox.Text));
                }
            };
        }

        /// <inheritdoc />
        public event EventHandler<DataEventArgs<string>> SimpleSearchTextChanged;

        /// <inheritdoc />
        public string SearchText
        {
            get { return string.IsNullOrEmpty(this.searchBox.Text) ? this.Prompt : this.searchBox.Text; }
        }

        /// <inheritdoc />
        public string Prompt
        {
            get { return this.prompt.Text; }
        }

        /// <inheritdoc />
        public SearchBehavior SearchBehavior { get; set; }

        /// <inheritdoc />
        public string[] GetSearchColumnKeys()
        {
            return this.searchColumnKeys();
        }
    }
}
