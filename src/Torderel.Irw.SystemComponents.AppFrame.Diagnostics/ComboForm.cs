namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	using System;
	using System.Windows.Forms;
	
	/// <summary>
	///     encapsulates a form to be used as item for comboboxes
	/// </summary>
	internal sealed class ComboForm
	{
		private Form form;
		
		/// <summary>
		///     Initializes a new instance of the <see cref="ComboForm" /> class.
		/// </summary>
		public ComboForm(Form form)
		{
			this.form = form;
		}
		
		/// <summary>
		///     Gets or sets the encapsulated form
		/// </summary>
		/// <value>The form.</value>
		public Form Form
		{
			get { return this.form; }
			set { this.form = value; }
		}
		
		/// <summary>
		///     Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			// An empty text keeps the combo box from showing "null" for an item without a form.
			if (this.form == null)
			{
				return String.Empty;
			}
			
			return this.form.Text;
		}
	}
}
