using System.ComponentModel;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
	/// <summary>
	/// A Textbox, which does not trim the text.
	/// </summary>
    public class NoTrimTextBox : ExtendedTextBox
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="NoTrimTextBox"/> class.
		/// </summary>
		public NoTrimTextBox()
		{
			// Watch for changes in the dataelement being attached, so we can update the BusinessLength
			this.DataBindings.CollectionChanged += this.DataBindings_CollectionChanged;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="NoTrimTextBox"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// This unhooks the handler added in the constructor.
				this.DataBindings.CollectionChanged -= this.DataBindings_CollectionChanged;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Completes the construction of the control.
		/// </summary>
		protected override void BuildUpControl()
		{
			// The length is applied here and again whenever the bindings change, since either may
			// happen first.
			base.BuildUpControl();

			// Use the length of the DataElement to establish the max length of the control
			this.SetMaxLength();
		}
		#endregion //Overrides

		#region EventHandler
		private void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			this.SetMaxLength();
		}
		#endregion

		#region Internal
		private void SetMaxLength()
		{
			// Nothing happens in the designer or without a "Text" binding.
			if (this.DesignMode || this.DataBindings["Text"] == null)
			{
				return;
			}

			IDataelement dataelement = this.GetAssignedDataelement();
			// If the inner control is not a TextBox, MaxLength is left as it is.
			System.Windows.Forms.TextBox textbox = this.InnerControl as System.Windows.Forms.TextBox;

			if (textbox != null && dataelement != null)
			{
				BusinessLength businessLength = dataelement.BusinessLength;

				// Zero leaves MaxLength unchanged. Only the characters before the period count;
				// for example, 10 gives MaxLength 10.
				if (businessLength.CharactersBeforePeriod != 0)
				{
					textbox.MaxLength = dataelement.BusinessLength.CharactersBeforePeriod;
				}
			}
		}
		#endregion
	}
}
