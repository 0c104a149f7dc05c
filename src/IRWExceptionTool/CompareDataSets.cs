/*
 * Merges newly read exception rows into a table loaded from an earlier result file, keyed by the
 * hash string in column 13: rows of the second table whose hash is absent from the first are
 * appended to the first table, which is changed in place and returned.
 */
using System.Data;
using System.Collections.Generic;

namespace IRWExceptionTool
{
    public static class CompareDataSets
    {
        public static DataTable VergleichderDataSet(DataTable dt, DataTable dtzumVg, char seperator)
        {
            DataRow[] exceptionreferenz = dt.Select();
            DataRow[] exceptionzumVgl = dtzumVg.Select();
            Dictionary<string, bool> referenzHashKeys = new Dictionary<string, bool>();

            string hashcode;
            foreach (DataRow referenz in exceptionreferenz)
            {
                hashcode = referenz[13].ToString();
                if (!referenzHashKeys.ContainsKey(hashcode))
                {
                    referenzHashKeys.Add(hashcode, true);
                }
            }

            DataRow newDTRow;
            foreach (var zumVgl in exceptionzumVgl)
            {
                hashcode = zumVgl[13].ToString();
                // The key set holds only reference hashes and is not extended here, so two new
                // rows sharing a hash are both appended.
                if (!referenzHashKeys.ContainsKey(hashcode))
                {
                    newDTRow = dt.NewRow();
                    for (int i = 0; i < zumVgl.ItemArray.Length; i++)
                    {
                        // Values are copied by position, so the second table must not have more
                        // columns than the first.
                        newDTRow[i] = zumVgl[i];
                    }
                    dt.Rows.Add(newDTRow);
                }
            }
            return dt;
        }
    }
}
