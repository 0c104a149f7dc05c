namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;
	using System.Xml.XPath;
	using Torderel.Framework.PresentationModel;
	using Torderel.Irw.Kernel;
	using Torderel.Irw.SystemComponents.AppFrame.Interface;
	using Torderel.Framework.Validation;
	using Torderel.Irw.SystemComponents.Reports.Kernel;

	/// <summary>
	/// Flags: Normal and Package are mode values. The 256 and 512 bits are options that can be
	/// added to them.
	/// </summary>
	[Flags]
	public enum PropertyMode
	{
		Nix = 0,
		Normal = 1,
		Package = 2,
		WithAktualisieren = 256,
		WithCompleteValidation = 512,

		#region Names the property work item and its callers use for the values above
		None = Nix,
		normal = Normal,
		paket = Package,
		/// <summary>
		/// Mask of the two mode values Normal and Package.
		/// </summary>
		mask = Normal | Package,
		/// <summary>
		/// The last group of a run: the property window also offers the refresh action.
		/// </summary>
		groupfinal = WithAktualisieren,
		#endregion

		#region Options of their own
		single = 4,
		Single = single,
		skip = 8,
		center = 16,
		ReadOnly = 32,
		/// <summary>
		/// The properties window beside a print job's output: it shows the single report's descriptions, as
		/// <see cref="single"/> does, and its refresh button ("Übernehmen") puts the choice into the output
		/// (the print job takes the window's changes from nothing else).
		/// </summary>
		UKU = 64 | single | WithAktualisieren,
		DelayedShow = 128,
		Default = 1024,
		PrintNewReport = 2048
		#endregion
	}

	/// <summary>
	/// Work item for the property dialogs of the current and the selected reports.
	/// </summary>
	public interface IPropertyWorkItem
	{
		XPathNavigator CurrentReport {get; set;}
		/// <summary>
		/// All selected reports, as one navigator.
		/// </summary>
		XPathNavigator SelectedReports {get; set;}

		PropertyMode Mode {get; set;}

		/// <summary>
		/// Das Anzeigen von PropertyWorkItem-Fenstern verzögern, bis alle 
		/// potentiell anzuzeigenden Fenster bekannt sind.
		/// Danach wied DelayedsShow zurückgenommen und das WorkItems zeigt sich.
		/// </summary>
		bool DelayedShow{get;set;}
		/// <summary>
		/// Adds an extra panel object.
		/// </summary>
		void AddAdditionalPanel(object o);

        void Select(string category, string description);
        /// <summary>
        /// Selects by message id and returns whether it was found.
        /// </summary>
        bool Select(string messageid);
        /// <summary>
        /// Number of property windows that are open.
        /// </summary>
        int OpenPropsCount  {get; set;}

		/// <remarks>Wird nicht mehr benötigt (wurde nur für die Bundsteg-TabPage benötigt).</remarks>
        IValidationResultCollection Validate(XPathNavigatorEx navi, string member, string ruleset);

		/// <summary>
		/// Keeps the values entered for special transfer, see JobSubTypes.UebernehmenSpezial.
		/// </summary>
		bool UebernehmenSpezial { get; set; }
	}
}
