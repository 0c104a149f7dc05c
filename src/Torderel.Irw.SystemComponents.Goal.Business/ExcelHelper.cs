/*
 * Computes how many worksheet rows remain after offset rows have been used. The row limit depends
 * on the Excel version reported by WorkbookCreator.
 */
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.Goal.Business
{
    static class ExcelHelper
    {
        public const int MAX_ROWS_MSEXCEL_972003 = 65536;
        public const int MAX_ROWS_MSEXCEL_2007 = 1048576;
        public static int GetMaxRows(int offset)
        {
            int maxRows = MAX_ROWS_MSEXCEL_972003;
            decimal version = Torderel.Irw.SystemComponents.Goal.Business.GridExport.WorkbookCreator.GetExcelVersion();
            if (version > 11)
            {
                maxRows = MAX_ROWS_MSEXCEL_2007;
            }
            // A version of -1 returns 0, as does an offset at or beyond the limit. For example,
            // version 12 with offset 10 gives 1048576 - 10 = 1048566.
            if (version == -1)
            {
                return 0;
            }
            if (offset < maxRows)
            {
                return maxRows - offset;
            }
            else
            {
                return 0;
            }
        }
    }


}
