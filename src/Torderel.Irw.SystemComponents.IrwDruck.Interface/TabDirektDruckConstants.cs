/*
 * Declares string keys whose values equal the text of their own identifiers, plus a few internal
 * items that only this assembly can reach. The public keys are Titel, 30 page-header cells and,
 * for each of the five rows, a FullCanGrow key paired with a FontStyle key. The cells cover rows 1
 * to 5, positions Left, Center and Right, and slots 1 and 2 in each position, so 5 × 3 × 2 = 30.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    /// <summary>
    /// Die Konstanten sind in jedem RDL zu finden.
    /// </summary>
    public static class TabDirektDruckConstants
    {
        #region Constants

        #region Date (IrwDruck-Fields)

        public const string Titel = "Titel";

        /// <summary>
        /// Cell keys follow the pattern PageHeaderExtraRow{row}{Left|Center|Right}{1|2}. For
        /// example, row 3, right position, second slot gives PageHeaderExtraRow3Right2. The value
        /// must match this spelling exactly, because the key is compared by its text.
        /// </summary>
        public const string PageHeaderExtraRow1Left1 = "PageHeaderExtraRow1Left1";
        public const string PageHeaderExtraRow1Left2 = "PageHeaderExtraRow1Left2";

        public const string PageHeaderExtraRow1Center1 = "PageHeaderExtraRow1Center1";
        public const string PageHeaderExtraRow1Center2 = "PageHeaderExtraRow1Center2";

        public const string PageHeaderExtraRow1Right1 = "PageHeaderExtraRow1Right1";
        public const string PageHeaderExtraRow1Right2 = "PageHeaderExtraRow1Right2";

        public const string PageHeaderExtraRow2Left1 = "PageHeaderExtraRow2Left1";
        public const string PageHeaderExtraRow2Left2 = "PageHeaderExtraRow2Left2";

        public const string PageHeaderExtraRow2Center1 = "PageHeaderExtraRow2Center1";
        public const string PageHeaderExtraRow2Center2 = "PageHeaderExtraRow2Center2";

        public const string PageHeaderExtraRow2Right1 = "PageHeaderExtraRow2Right1";
        public const string PageHeaderExtraRow2Right2 = "PageHeaderExtraRow2Right2";

        public const string PageHeaderExtraRow3Left1 = "PageHeaderExtraRow3Left1";
        public const string PageHeaderExtraRow3Left2 = "PageHeaderExtraRow3Left2";

        public const string PageHeaderExtraRow3Center1 = "PageHeaderExtraRow3Center1";
        public const string PageHeaderExtraRow3Center2 = "PageHeaderExtraRow3Center2";

        public const string PageHeaderExtraRow3Right1 = "PageHeaderExtraRow3Right1";
        public const string PageHeaderExtraRow3Right2 = "PageHeaderExtraRow3Right2";

        public const string PageHeaderExtraRow4Left1 = "PageHeaderExtraRow4Left1";
        public const string PageHeaderExtraRow4Left2 = "PageHeaderExtraRow4Left2";

        public const string PageHeaderExtraRow4Center1 = "PageHeaderExtraRow4Center1";
        public const string PageHeaderExtraRow4Center2 = "PageHeaderExtraRow4Center2";

        public const string PageHeaderExtraRow4Right1 = "PageHeaderExtraRow4Right1";
        public const string PageHeaderExtraRow4Right2 = "PageHeaderExtraRow4Right2";

        public const string PageHeaderExtraRow5Left1 = "PageHeaderExtraRow5Left1";
        public const string PageHeaderExtraRow5Left2 = "PageHeaderExtraRow5Left2";

        public const string PageHeaderExtraRow5Center1 = "PageHeaderExtraRow5Center1";
        public const string PageHeaderExtraRow5Center2 = "PageHeaderExtraRow5Center2";

        public const string PageHeaderExtraRow5Right1 = "PageHeaderExtraRow5Right1";
        public const string PageHeaderExtraRow5Right2 = "PageHeaderExtraRow5Right2";

        /// <summary>
        /// Each row also has a full-width key. Its companion has the same string with FontStyle
        /// appended, so PageHeaderExtraRow1FullCanGrow pairs with
        /// PageHeaderExtraRow1FullCanGrowFontStyle, and the same holds for rows 2 to 5.
        /// </summary>
        public const string PageHeaderExtraRow1FullCanGrow = "PageHeaderExtraRow1FullCanGrow";
        public const string PageHeaderExtraRow1FullCanGrowFontStyle = "PageHeaderExtraRow1FullCanGrowFontStyle";

        public const string PageHeaderExtraRow2FullCanGrow = "PageHeaderExtraRow2FullCanGrow";
        public const string PageHeaderExtraRow2FullCanGrowFontStyle = "PageHeaderExtraRow2FullCanGrowFontStyle";

        public const string PageHeaderExtraRow3FullCanGrow = "PageHeaderExtraRow3FullCanGrow";
        public const string PageHeaderExtraRow3FullCanGrowFontStyle = "PageHeaderExtraRow3FullCanGrowFontStyle";

        public const string PageHeaderExtraRow4FullCanGrow = "PageHeaderExtraRow4FullCanGrow";
        public const string PageHeaderExtraRow4FullCanGrowFontStyle = "PageHeaderExtraRow4FullCanGrowFontStyle";

        public const string PageHeaderExtraRow5FullCanGrow = "PageHeaderExtraRow5FullCanGrow";
        public const string PageHeaderExtraRow5FullCanGrowFontStyle = "PageHeaderExtraRow5FullCanGrowFontStyle";

        #endregion
        
        /// <summary>
        /// Internal, so only code in this assembly can use it, unlike the public keys above.
        /// </summary>
        internal const int GroupTextIndent = 5;

        /// <summary>
        /// An internal field name, separate from the public page-header keys.
        /// </summary>
        internal const string SpaceField = "SpaceFieldTorderel";

        /// <summary>
        /// An internal classification with four kinds, Header, Detail, Footer and Group, matching
        /// the parameter description of ITabDirektDruckWorkItem.SetValue.
        /// </summary>
        internal enum TypInRdl
        {
            Header,
            Detail,
            Footer,
            Group
        }

        #endregion
    }
}
