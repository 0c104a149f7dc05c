/*
 * Holds a fiscal year's start and end dates and decides whether a given period of that year
 * overlaps them. IsInWj first checks the year against the start and end date years. It then takes
 * one of two branches, depending on whether the span stays within one calendar year. In each
 * branch it tests, in order, a single-month period number, a quarter code from 41 to 44, and a
 * whole-year code of 50 or 0, and stops looking once a match is found.
 */
using System;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    public class DatHolUserMandUebWJ
    {

        public int WjBeg { get; set; }

        public int WjEnd { get; set; }

        /// <summary>
        /// IsInWj reads only this start date and WjEndDt, and the time of day plays no part.
        /// </summary>
        public DateTime WjBegDt { get; set; }

        public DateTime WjEndDt { get; set; }

        /// <summary>
        /// проверяет, входит ли период в хозяйственный год
        /// </summary>
        /// <param name="wj">лет.</param>
        /// <param name="wjmonat">месяц.</param>
        /// <returns>true - период входит в хозяйственный год/false - нет</returns>
        internal bool IsInWj(int? wj, int? wjmonat)
        {
            // Stays false unless a period test below finds a matching day; a null wj or wjmonat
            // makes every lifted comparison false, so the method then returns false.
            bool ret = false;

            // The year must lie between the start and end years inclusive; for a span from year Y
            // to year Y + 1, both Y and Y + 1 pass.
            if ((WjBegDt.Year <= wj) && (wj <= WjEndDt.Year))
            {
                // Same-year span: period number p maps to calendar month p + start month - 1, so
                // with a start in April (4), period 3 means month 6.
                if (WjBegDt.Year == WjEndDt.Year)
                {
                    // Quarter and year codes never pass these two checks: 0 gives the month before
                    // the start month, and 41 or more gives a month past 12.
                    if (WjBegDt.Month <= (wjmonat + WjBegDt.Month - 1))
                    {
                        if ((wjmonat + WjBegDt.Month - 1) <= WjEndDt.Month)
                        {
                            // The day test only matters when start and end share a month: then a
                            // day from 1 to one less than the month length must lie between the
                            // start and end days. Otherwise the first iteration sets the result.
                            for (int day = 1; day < DateTime.DaysInMonth(wj.Value, wjmonat.Value + WjBegDt.Month - 1) && !ret; day++)
                            {
                                if (WjBegDt.Month != WjEndDt.Month || (WjBegDt.Day <= day && day <= WjEndDt.Day))
                                {
                                    ret = true;
                                }
                            }
                        }
                    }

                    // если период квартал
                    if (wjmonat >= 41 && wjmonat <= 44)
                    {
                        // Quarter codes 41 to 44 become a base of (code - 41) * 3 + 1; for example, 43
                        // gives 7. The calendar months base to base + 2, here 7 to 9, are then
                        // tested against the start and end months.
                        wjmonat = wjmonat - 41;
                        wjmonat = wjmonat * 3 + 1;

                        // The !ret guard stops at the first quarter month that matches.
                        for (int i = 0;  i < 3 && !ret; i++)
                        {
                            if (WjBegDt.Month <= wjmonat + i)
                            {
                                if (wjmonat + i <= WjEndDt.Month)
                                {
                                    for (int day = 1; day < DateTime.DaysInMonth(wj.Value, wjmonat.Value + i) && !ret; day++)
                                    {
                                        if (WjBegDt.Month == WjEndDt.Month)
                                        {
                                            if (WjBegDt.Day <= day)
                                                if (day <= WjEndDt.Day)
                                                    ret = true;
                                        }
                                        else
                                            ret = true;
                                    }
                                }
                            }
                        }
                    }

                    // если период ГОД
                    if ((wjmonat == 50) || (wjmonat == 0)) 
                    {
                        // Codes 50 and 0 overwrite wjmonat with each month 1 to 12 in turn and
                        // match as soon as one lies between the start and end months.
                        for (int i = 1; i < 13 && !ret; i++)
                        {
                            wjmonat = i;
                            if (WjBegDt.Month <= wjmonat)
                            {
                                if (wjmonat <= WjEndDt.Month)
                                {
                                    for (int day = 1; day < DateTime.DaysInMonth(wj.Value, wjmonat.Value) && !ret; day++)
                                    {
                                        if (WjBegDt.Month == WjEndDt.Month)
                                        {
                                            if (WjBegDt.Day <= day)
                                            {
                                                if (day <= WjEndDt.Day)
                                                {
                                                    ret = true;
                                                }
                                            }
                                        }
                                        else
                                            ret = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Span running into the next calendar year: p + monthBeg exceeds 12 for months
                    // in the later year, so the upper bound is the end month plus 12; with a start
                    // in October (10) and an end in March (3), period 5 gives 14, which is within
                    // 15.
                    int monthBeg = WjBegDt.Month - 1;

                    #region Период неполный предыдущий год + текущий год

                    if (WjBegDt.Month <= (wjmonat + monthBeg))
                    {
                        if ((wjmonat + monthBeg) <= WjEndDt.Month + 12)
                        {
                            // The day count is taken for month (p + monthBeg) % 12 + 1 in year wj;
                            // for 14 that is month 3.
                            for (int day = 1; day < DateTime.DaysInMonth(wj.Value, (wjmonat.Value + monthBeg) % 12 + 1) && !ret; day++)
                            {
                                if (WjBegDt.Month == WjEndDt.Month)
                                {
                                    if (WjBegDt.Day <= day)
                                        if (day <= WjEndDt.Day)
                                            ret = true;
                                }
                                else
                                    ret = true;
                            }
                        }
                    }

                    // если период квартал
                    if (wjmonat >= 41 && wjmonat <= 44)
                    {
                        wjmonat = wjmonat - 41;
                        wjmonat = wjmonat * 3 + 1;

                        for (int i = 0; i < 3 && !ret; i++)
                        {
                            if (WjBegDt.Month <= wjmonat + i)
                            {
                                // Quarter months stay within 1 to 12, so this bound always holds
                                // and only the start month limits the match.
                                if ((wjmonat + i) <= WjEndDt.Month + 12)
                                {
                                    for (int day = 1; day < DateTime.DaysInMonth(wj.Value, wjmonat.Value + i) && !ret; day++)
                                    {
                                        if (WjBegDt.Month == WjEndDt.Month)
                                        {
                                            if (WjBegDt.Day <= day)
                                                if (day <= WjEndDt.Day)
                                                    ret = true;
                                        }
                                        else
                                            ret = true;
                                    }
                                }
                            }
                        }
                    }

                    // если период ГОД
                    if ((wjmonat == 50) || (wjmonat == 0))
                    {
                        for (int i = 1; i < 13 && !ret; i++)
                        {
                            wjmonat = i;
                            if (WjBegDt.Month <= wjmonat)
                            {
                                // Months 1 to 12 never exceed the end month plus 12, so the first
                                // month at or after the start month matches whenever its day test
                                // passes.
                                if (wjmonat <= WjEndDt.Month + 12)
                                {
                                    for (int day = 1; day < DateTime.DaysInMonth(wj.Value, wjmonat.Value) && !ret; day++)
                                    {
                                        if (WjBegDt.Month == WjEndDt.Month)
                                        {
                                            if (WjBegDt.Day <= day)
                                            {
                                                if (day <= WjEndDt.Day)
                                                {
                                                    ret = true;
                                                }
                                            }
                                        }
                                        else
                                            ret = true;

                                    }
                                }
                            }
                        }
                    }

                    #endregion
                }
            }

            return ret;
        }

    }
}
