/*
 * Derives input and output format strings for range-enumeration data elements from a TypeConverter
 * and stores them as extension nodes on the element. TypeConvToExtender wraps a converter and its
 * context in an ExtenderFactory, whose ExtendDataelement is then called for each element. Every
 * factory reads one shared list of project DeIDs from ExtendList. Only elements whose ProjectDeid
 * is in that list get a converter-derived format; other range enumerations keep their existing
 * input format. Converted sample values are turned into masks by replacing letters and digits with
 * '#'.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Extenders;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;


namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// Brücke zwischen TypeConverter und Formatextender
    /// </summary>
    public static class TypeConvToExtender
    {
        /// <summary>
        /// Each call builds a new factory, and all of them read the same static DeID list.
        /// </summary>
        public static IDataelementsExtender ConvertTo(TypeConverter conv, ITypeDescriptorContext context)
        {
            return new ExtenderFactory(conv, context);
        }

    }

    /// <summary>
    /// Holds the single DeID list that every ExtenderFactory reads; it is created lazily on first
    /// request, and the same instance is returned afterwards.
    /// </summary>
    internal static class ExtendList
    {
        private static List<int> des;

        internal static List<int> GetList()
        {
            if (des == null)
                des = new List<int>();

            return des;
        }

    }

    /// <summary>
    /// Über diese Factory werden die AsAvailable Formate am Dataelement gesetzt.
    /// Verwendet Typkonverter
    /// </summary>
    public class ExtenderFactory : IDataelementsExtender, IExtender
    {
        private TypeConverter converter;
        private ITypeDescriptorContext context;

        /// <summary>
        /// This is the same list instance that ExtendList holds, so a DeID added there applies to
        /// every existing factory.
        /// </summary>
        private List<int> ExtendDe;

        private bool isActive = true;

        public ExtenderFactory(TypeConverter conv, ITypeDescriptorContext cont)
        {
            converter = conv;
            this.context = cont;
            this.ExtendDe = ExtendList.GetList();
        }

        /// <summary>
        /// Works only on IRangeEnumerationDataelement; any other element is left untouched. It
        /// assumes at least one range whose From value is non-empty, because Ranges[0] and From[0]
        /// are read without a check. The input format node is always replaced at the end, so the
        /// element ends with exactly one defaultformat/eingabeformat.
        /// </summary>
        public void ExtendDataelement(IDataelement copyOfOriginal, IExtenderContext extenderContext)
        {
            Guard.ArgumentNotNull( copyOfOriginal, "copyOfOriginal"  );
            string s = null;

            // ---- Für Rangeenumerations kann die Eingabemaske optimiert werden.
            IRangeEnumerationDataelement reDataelement = copyOfOriginal as IRangeEnumerationDataelement;
            bool extCont = false;
            // Linear scan; a match anywhere in the shared list turns on the converter path for
            // this element.
            for (int i = 0; i < ExtendDe.Count; i++)
            {
                if (copyOfOriginal.ProjectDeid == ExtendDe[i])
                {
                    extCont = true;
                    break;
                }
            }
            if( reDataelement != null )
            {
                // ---- Sonderfall: Format des Beginrangeelementes ausgeben

                if (extCont)
                {
                    string uCdef = null;
                    string moreInfo = null;

                    try
                    {
                        // The range's To value is converted first, and From is tried only when
                        // that gives null. moreInfo keeps the raw value that was converted, so the
                        // result can be compared with it below.
                        s = converter.ConvertToString( this.context, CultureInfo.CurrentCulture, reDataelement.Ranges[0].To );
                        moreInfo = reDataelement.Ranges[0].To;
                        if ( s == null )
                            {
                            s = (String)converter.ConvertTo(this.context, CultureInfo.CurrentCulture, reDataelement.Ranges[0].From, typeof(String));
                            moreInfo = reDataelement.Ranges[0].From;
                            }

                        uCdef = s;   // Speichern um unveränderte Eingabeformate zu ermitteln
                        // For DeID 262 the sample is replaced by the format string for its length
                        // minus one (a 10-character sample asks for 9). moreInfo is set to that
                        // result, so the change test below sees no difference, and uCdef is
                        // cleared.
                        if (reDataelement.ProjectDeid == 262)        // Erfordernis: DeID der Kontonummer aus Projektdatenbank  
                           {
                                      s = KontonummerConverter.GetFormatString((short)(s.Length - 1));
                            moreInfo = s;   // Speichern um veränderte Formate zu ermitteln
                                     uCdef = null;
                           }
                    }
                    catch
                    {
                        // Any conversion failure discards both candidates, which later lets the
                        // old input format be reused.
                        System.Diagnostics.Trace.WriteLine("failed Convert");
                        s = null;
                        uCdef = null;
                    }
                    // ---- Suchen ob ein verändertes Format in Ausgabe gefunden wurde
                    //  Suchen ob Format sich verändert hat
                    if (s != null && moreInfo.Equals(s) == false)
                        {
                        // ---- Sonderbehandlung für Kontonummernähnliche Formate, Hack: defaultformat/formattyp noch setzen
                        if (reDataelement.ProjectDeid == 262)   // Erfordernis: DeID der Kontonummer aus Projektdatenbank  
                            {
                            s = KontonummerConverter.GetFormatString((short)(s.Length-1));
                            if (copyOfOriginal.ContainsExtensionNodes("defaultformat/formattyp")) { copyOfOriginal.RemoveExtensionNodes("defaultformat/formattyp"); }
                            copyOfOriginal.AddNewExtensionNode("defaultformat/formattyp", "TorderelAccount");
                            }
                        // ---- Transformation von A05100001 zu #####. FEHLERQUELLE
                        s = Regex.Replace(s, ("[1-9a-zA-Z]"), "#");
                        // ---- Dezimalstellenregel einbauen Deshalb ka:##.00 aussen, danach innen
                        s = Regex.Replace(s, ("#\\,##$"), "0.00");
                        // ---- Endwert
                        if (copyOfOriginal.ContainsExtensionNodes("defaultformat/ausgabeformat")) { copyOfOriginal.RemoveExtensionNodes("defaultformat/ausgabeformat"); }
                        
                            // Reached only when the converted text differs from the raw range
                            // value. Example: raw "1234" converted to "12,34" gives "##,##" after
                            // the first replace; the trailing "#,##" then becomes "0.00", so
                            // "#0.00" is stored. Zeros survive the first replace, so "A05100001"
                            // turns into "#0##0000#".
                            copyOfOriginal.AddNewExtensionNode("defaultformat/ausgabeformat", s);
                        }
                    // ---- Tester für Wert wirft Fehler wenn Formatstring nicht passt. (siehe unten)
                          
                    if (uCdef != null)      // Wert war ja numerisch != Kontonummernähnliches Format....
                        {
                        try
                            {
                            // Round-trips the unmodified sample through the converter with
                            // invariant culture. If the text comes back identical, s stays the
                            // plain sample; if it differs, s is turned into a '#' mask as above;
                            // if parsing fails, s becomes null.
                            s = converter.ConvertFromString(this.context, CultureInfo.InvariantCulture, uCdef ).ToString();
                            }
                        catch
                            {
                            System.Diagnostics.Trace.WriteLine("failed Convert");
                            s = null;
                            }
                        if (s != null && s.Equals(uCdef) == false)
                            {
                            // ---- Sonderbehandlung für Kontonummernähnliche Formate, Hack: defaultformat/formattyp noch setzen
                            if (reDataelement.ProjectDeid == 262)   // Erfordernis: DeID der Kontonummer aus Projektdatenbank  
                                {
                                s = KontonummerConverter.GetFormatString((short)(uCdef.Length-1));
                                if (copyOfOriginal.ContainsExtensionNodes("defaultformat/formattyp")) { copyOfOriginal.RemoveExtensionNodes("defaultformat/formattyp"); }
                                copyOfOriginal.AddNewExtensionNode("defaultformat/formattyp", "TorderelAccount");
                                }
                            // ---- Transformation von A05100001 zu #####
                            s = Regex.Replace(s, ("[1-9a-zA-Z]"), "#");
                            // ---- Dezimalstellenregel einbauen, deshalb k#:##.00 aussen, danach innen
                            s = Regex.Replace(s, ("#\\,##$"), "0.00");
                            }
                        }
                    }

                // Wenn kein Format gefunden wird, dann soll das alte genommen werden.
                if (s == null && copyOfOriginal.ContainsExtensionNodes("defaultformat/eingabeformat"))
                {
                    // When no format could be derived, the content of the first existing input
                    // format node is kept.
                    IExtensionNode en = copyOfOriginal.GetExtensionNodes("defaultformat/eingabeformat")[0];
                    // ---- wenn alles nichts tut und man kein Format findet, soll immer noch das alte Format genommen werden.
                    s = en.Content;
                }
                // A negative lower bound forces a leading '-' after any sign already present is
                // stripped, so "+##0" becomes "-##0" and "-##0" stays as it is.
                if ((reDataelement.Ranges[0].From[0] == '-') && (s != null))
                {
                    // Wörterliteral muss von Bedingung Plus oder Minus am Anfang geleert werden
                    s = Regex.Replace(s, @"^[+\-]", "");
                    s = "-" + s;
                }

                // ---- Sonderbehandlung für Kontonummernähnliche Formate, Hack: Alle nachfolgenden Formate kappen.
                // ---- Erfordernis: DeID der Kontonummer aus Projektdatenbank  
                if (reDataelement.ProjectDeid == 262 && !String.IsNullOrEmpty(s) && s.Contains(";"))
                {
                    // Cuts everything from the first ';', drops spaces and masks every letter and
                    // digit including 0, so "00 000;x" becomes "#####".
                    s = s.Remove(s.IndexOf(";", StringComparison.OrdinalIgnoreCase));
                    s = s.Replace(" ", "");
                    s = Regex.Replace(s, ("[0-9a-zA-Z]"), "#");
                }

                if (copyOfOriginal.ContainsExtensionNodes("defaultformat/eingabeformat"))
                {
                    copyOfOriginal.RemoveExtensionNodes("defaultformat/eingabeformat");
                }
                    // Written even when s is still null at this point.
                    copyOfOriginal.AddNewExtensionNode("defaultformat/eingabeformat", s);

            }

        }

        public bool CanExtend( object  extendee, IExtenderContext  extenderContext  )
        {
            // Every object is accepted; filtering happens inside ExtendDataelement.
            return true;
        }

        public bool IsActive
        {
            get { return this.isActive; }
            set { this.isActive = value; }
        }
    }
}
