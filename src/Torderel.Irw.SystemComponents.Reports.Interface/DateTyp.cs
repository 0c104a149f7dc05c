namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;

	/// <summary>
	/// Enthält die möglichen Einträge, wie und wann Auswertungen auf Grundlage einer Zeitangabe ausgeführt werden können.
	/// </summary>
	[Flags]
	public enum DateTyp
	{
		/// <summary>
		/// Es kann nur ein bestimmter Tag ausgewählt werden
		/// </summary>
		Day = 1,

		/// <summary>
		/// Es kann nur ein Zeitraum von einem bestimmten Tag im Jahr zu einem bestimmten Tag im Jahr ausgewertet werden
		/// </summary>
		DayRange = 2,

		/// <summary>
		/// Es kann nur ein bestimmter Monat ausgewählt werden
		/// </summary>
		Month = 4,

		/// <summary>
		/// Es kann nur ein Zeitraum von einem bestimmten Monat im Jahr zu einem bestimmten Monat im Jahr ausgewertet werden
		/// </summary>
		MonthRange = 8,

		/// <summary>
		///  Es kann nur ein bestimmtes Quartal im Jahr ausgewählt werden
		/// </summary>
		QuarterStandard = 16,

		/// <summary>
		/// Es kann nur ein bestimmtes Quartalsintervall im Jahr ausgewählt werden
		/// </summary>
		QuarterRangeStandard = 32,

		/// <summary>
		/// Es kann nur ein Quartalszeitraum eines ungewöhnlichen Geschäftsjahres ausgewählt werden
		/// </summary>
		QuarterCustom = 64,

		/// <summary>
		/// Es kann nur ein Quartalsintervall eines ungewöhnlichen Geschäftsjahres ausgewählt werden
		/// </summary>
		QuarterRangeCustom = 128,

		/// <summary>
		/// Es kann nur ein einzelnes Jahr angegeben werden
		/// </summary>
		Year = 256,

		/// <summary>
		/// Es kann nur ein bestimmtes Jahresintervall angegeben werden
		/// </summary>
		YearRange = 512,

		/// <summary>
		/// Es können Monatsbezeichnungen eines ungewöhnlichen Geschäftsjahres ausgewählt werden
		/// </summary>
		OnlyMonthNames = 2048,
		/// <summary>
		/// Es können Monatsbezeichnungsintervalle 
		/// </summary>
		OnlyMonthNamesRange = 1024,
	}
}
