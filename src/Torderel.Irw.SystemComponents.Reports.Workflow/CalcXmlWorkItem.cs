/*
 * Builds a flat list of rows (report, parameter label, display value) from the report XML around
 * the current job and publishes it as the state variable "XPathDescriptorList". OnRunStarted runs
 * RunCalcXml, which walks every Report of the enclosing Reports elements and hands selected
 * Description nodes to CalcDescriptionOne, which appends rows to one shared BindingList.
 * CalcDescriptionOne turns each stored setting into readable text: a fixed protocol value, the
 * display member of a list item, the text of a Range entry, "ja"/"nein" for booleans or a short
 * date. RangeRegEx and myDESingleValue parse the Range attribute into value/text pairs used for
 * that lookup.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml.XPath;

using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Kernel.XPathTypeDescriptor;

namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
    [WorkItemAttribute("Torderel.Irw.SystemComponents.Reports.CalcXmlWorkItem")]
    public class CalcXmlWorkItem
        : WorkItemBase
    {
        /// <summary>
        /// Injected from the shared state variable named on the property; RunCalcXml uses its Node
        /// as the starting point of every XPath.
        /// </summary>
        private IJobDefinition m_JobDefinition;

        /// <summary>
        /// Property JobDefinition. Die Eigenschaft ist als Statusvariable realisiert und
        /// enthaelt die Definition des aktuellen Jobs.
        /// Der verwendete Statusvariablenname ist "Torderel.Irw.SystemComponents.Reports.JobDefinition"
        /// </summary>
        [StateAttribute("Torderel.Irw.SystemComponents.Reports.JobDefinition")]
        public IJobDefinition JobDefinition
        {
            get { return m_JobDefinition; }
            set { m_JobDefinition = value; }
        }

        [InjectionConstructor]
        public CalcXmlWorkItem() { }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            RunCalcXml();
        }

        protected override void OnTerminated()
        {
            Helper.TraceInfo(ReportsOPCodes.Common, "CalcXmlWorkItem: OnTerminated");
            base.OnTerminated();
        }

        private void RunCalcXml()
        {
            Helper.TraceInfo(ReportsOPCodes.Common, "CalcXmlWorkItem: RunCalcXml");
            try
            {
                // Becomes true once the package-wide descriptions have produced at least one row,
                // so they are listed for only one report.
                bool x = false;
                XPathNodeIterator xanz;
                 
                var anzeige = new BindingList<Werte>();
                // Selects every Report child of each Reports ancestor of the job node.
                foreach (XPathNavigator nav1 in JobDefinition.Node.CreateNavigator().Select("ancestor::Reports/Report"))
                {
                    if (!x)
                    {
                        // The parent Reports element supplies the selection name; e.g. Name "Paket
                        // A" gives the suffix " (Paket A)".
                        XPathNavigator foo = nav1.SelectSingleNode("..");
                        string auswahlname = " (" + foo.GetAttribute("Name", "") + ")";
                        int anz = anzeige.Count;
                        // Visible counts as true when absent or empty; the description must also
                        // be marked Union or Paket.
                        xanz = nav1.Select("Descriptions/Description[(string-length(@Visible)=0 or @Visible='true') and (@Union='true' or @Paket='true')]");
                        CalcDescriptionOne("Übergreifende Paketeigenschaften" + auswahlname, anzeige, xanz);
                        // If a report has no such descriptions, the next report is tried, until
                        // one adds a row.
                        if (anzeige.Count > anz)
                        {
                            x = true;
                        }
                    }
                    // Any condition whose value is Exclamation, Error, Stop or Hide suppresses
                    // this report's own single-select descriptions, while its package-wide
                    // descriptions above are still considered.
                    xanz = nav1.Select("Conditions/Condition/Value/text()");
                    bool hide = false;
                    foreach (XPathNavigator nav2 in xanz)
                    {
                        if (nav2.Value == "Exclamation" || nav2.Value == "Error" || nav2.Value == "Stop" || nav2.Value == "Hide")
                        {
                            hide = true;
                            break;
                        }
                    }
                    if (!hide)
                    {
                        xanz = nav1.Select("Descriptions/Description[(string-length(@Visible)=0 or @Visible='true') and @SingleSelect='true']");
                        // An empty report name makes CalcDescriptionOne take the name from the
                        // Report ancestor of the first node.
                        CalcDescriptionOne("", anzeige, xanz);
                    }
                }

                // Written only when the whole walk succeeds; an exception is traced and swallowed,
                // and the state variable is then left unchanged.
                State["XPathDescriptorList"] = anzeige;
            }
            catch (Exception exc)
            {
                Helper.TraceError(ReportsOPCodes.Workflow, exc);
            }
        }

        /// <summary>
        /// One output row: report label, parameter label and display text; as a struct, each row is
        /// stored in the list as a copy.
        /// </summary>
        private struct Werte
        {
            public string Auswertung { get; set; }
            public string Name { get; set; }
            public string Wert { get; set; }
        }

        /// <summary>
        /// Appends one row per Description in iter that is not suppressed and that has either a
        /// ProtocolValue or a text value under the report's Settings element named after the
        /// description; descriptions with neither are skipped silently.
        /// </summary>
        private void CalcDescriptionOne(string report, BindingList<Werte> liste, XPathNodeIterator iter)
        {
            string wert = string.Empty;
            string name = "";
            foreach (XPathNavigator nav in iter)
            {
                // Filled from the first node and then kept for all later nodes of this call, since
                // report is no longer empty.
                if (report == "")
                {
                    XPathNavigator report1 = nav.SelectSingleNode("ancestor::Report/@Name");
                    report = report1.Value;
                }
                // ProtocolSuppress "1" excludes the description from the list entirely.
                var merker = nav.GetAttribute("ProtocolSuppress", "");
                if (merker != "1")
                {
                    string n = nav.GetAttribute("Name", "");
                    string dn = nav.GetAttribute("DisplayName", "");
                    string ct = nav.GetAttribute("ControlType", "");
                    var v = nav.GetAttribute("ProtocolValue", "");
                    string pn = nav.GetAttribute("ProtocolName", "");
                    // The label falls back from ProtocolName to DisplayName to Name; e.g. with
                    // only Name "Zeitraum" set the label is "Zeitraum".
                    name = string.IsNullOrEmpty(pn) ? dn : pn;
                    name = string.IsNullOrEmpty(name) ? n : name;
                    // A non-empty ProtocolValue is shown verbatim and no setting is looked up.
                    if (v != string.Empty)
                    {
                        wert = v;
                        liste.Add(new Werte { Auswertung = report, Name = name, Wert = wert });
                        continue;
                    }
                    // The setting is the element under Report/Settings whose tag equals the
                    // description's Name attribute; without a text node nothing is added.
                    XPathNavigator result = nav.SelectSingleNode("ancestor::Report/Settings/" + n + "/text()");
                    if (result != null)
                    {
                        wert = result.Value;
                        // List-like controls translate the stored key into the text the user saw;
                        // all other control types go through the boolean and date formatting
                        // below.
                        if (ct == "Combobox" || ct == "Listbox" || ct == "Range" || ct == "OptionSet" || ct == "Radiobutton" || ct == "Workspacebox")
                        {
                            XPathNodeIterator xpniter;
                            xpniter = nav.SelectChildren(XPathNodeType.Element);
                            // A single child element is treated as a wrapper, so its children
                            // become the item list.
                            if (xpniter.Count == 1)
                            {
                                if (xpniter.MoveNext())
                                {
                                    xpniter = xpniter.Current.SelectChildren(XPathNodeType.Element);
                                }
                            }
                            // With item elements present, the key is searched among them;
                            // otherwise the Range attribute is used.
                            if (xpniter != null && xpniter.Count > 0)
                            {
                                string vm = nav.GetAttribute("ValueMember", "");
                                string dm = nav.GetAttribute("DisplayMember", "");
                                XPathDescriptorList xpdlist = new XPathDescriptorList(xpniter);
                                PropertyDescriptorCollection propdes = xpdlist.GetItemProperties(null);
                                if (xpdlist.Count > 0 && propdes != null && propdes.Count > 0)
                                {
                                    PropertyDescriptor propdesv, propdesd;
                                    // Without ValueMember or DisplayMember, the first property of
                                    // the items serves for that role.
                                    if (string.IsNullOrEmpty(vm))
                                    {
                                        propdesv = propdes[0];
                                    }
                                    else
                                    {
                                        propdesv = propdes.Find(vm, false);
                                    }
                                    if (string.IsNullOrEmpty(dm))
                                    {
                                        propdesd = propdes[0];
                                    }
                                    else
                                    {
                                        propdesd = propdes.Find(dm, false);
                                    }

                                    // A key not found among the items yields an empty display
                                    // value rather than the raw key.
                                    int index = xpdlist.Find(propdesv, wert);
                                    if (index < 0 || index >= xpdlist.Count)
                                    {
                                        wert = "";
                                    }
                                    else
                                    {
                                        object dis = propdesd.GetValue(xpdlist[index]);
                                        // A null display member value leaves the raw key in place.
                                        if (dis != null)
                                        {
                                            wert = dis.ToString();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                var range = nav.GetAttribute("Range", "");
                                var rangeliste = RangeRegEx.CreateArray(range);
                                // An entry whose internal value equals the current text replaces
                                // it with its display text; e.g. key "2" with Range
                                // "1='Ja';2='Nein'" becomes "Nein", while a key without a match
                                // stays unchanged.
                                foreach (myDESingleValue item in rangeliste)
                                {
                                    if ((string)item.InternalValue == wert)
                                    {
                                        wert = item.StringValue;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The comparison ignores case, so "TRUE" also becomes "ja".
                            if (string.Compare(wert, "true", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                wert = "ja";
                            }
                            else
                            {
                                if (string.Compare(wert, "false", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    wert = "nein";
                                }
                                else
                                {
                                    DateTime date;
                                    // Parsing and formatting use the current culture; text that
                                    // does not parse as a date stays unchanged.
                                    if (DateTime.TryParse(wert, out date))
                                    {
                                        wert = date.ToShortDateString();
                                    }
                                }
                            }
                        }

                        liste.Add(new Werte { Auswertung = report, Name = name, Wert = wert });
                    }
                }
            }

        }

    }

    /// <summary>
    /// Parses a Range attribute into value/text pairs with one static compiled expression.
    /// </summary>
    internal class RangeRegEx
    {
        /// <summary>
        /// Each match is either digits = 'text' at the start or after a comma or semicolon, or a
        /// quoted text alone; ExplicitCapture keeps only the named groups value and display.
        /// </summary>
        private static System.Text.RegularExpressions.Regex sregex = new System.Text.RegularExpressions.Regex(
            "(?:(^|(?:\\s*[;,]\\s*))" +
                "(?:" +
                "(?<value>\\d+?)\\s*=\\s*['\"](?<display>.+?)['\"]" +
                ")|(?:" +
                "[\"'](?<display>.+?)[\"']" +
                ")" +
            ")",
                System.Text.RegularExpressions.RegexOptions.Compiled
                | System.Text.RegularExpressions.RegexOptions.ExplicitCapture
                | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace
                | System.Text.RegularExpressions.RegexOptions.IgnoreCase
                | System.Text.RegularExpressions.RegexOptions.Singleline
                | System.Text.RegularExpressions.RegexOptions.CultureInvariant);


        /// <summary>
        /// Returns an empty list for null or empty input; e.g. "1='Ja';2='Nein'" yields the pairs
        /// (1, Ja) and (2, Nein), and "'A','B'" yields A and B with their text also as internal
        /// value.
        /// </summary>
        internal static IList CreateArray(string range)
        {
            System.Collections.Generic.List<myDESingleValue> dmylist = new System.Collections.Generic.List<myDESingleValue>();
            if (!string.IsNullOrEmpty(range))
            {
                System.Text.RegularExpressions.MatchCollection matches = sregex.Matches(range);
                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    string value = match.Groups["value"].Value;
                    string display = match.Groups["display"].Value;
                    // The value is a string here, so the string constructor runs and an empty
                    // value falls back to the display text.
                    dmylist.Add(new myDESingleValue(value, display));
                }
            }
            return dmylist;
        }

    }

    /// <summary>
    /// Pairs an internal value with its display text; when no internal value is given, the text
    /// serves as both.
    /// </summary>
    internal class myDESingleValue
    {
        private object m_InternalValue;
        private string m_StringValue;

        /// <summary>
        /// Only null triggers the fallback in this overload; any other object is kept as given.
        /// </summary>
        internal myDESingleValue(object InternalValue, string StringValue)
        {
            if (InternalValue == null)
            {
                m_InternalValue = m_StringValue = StringValue;
            }
            else
            {
                m_InternalValue = InternalValue;
                m_StringValue = StringValue;
            }
        }

        internal myDESingleValue(string InternalValue, string StringValue)
        {
            // Here an empty string counts as missing as well as null.
            if (String.IsNullOrEmpty(InternalValue))
            {
                m_InternalValue = m_StringValue = StringValue;
            }
            else
            {
                m_InternalValue = InternalValue;
                m_StringValue = StringValue;
            }
        }

        public object InternalValue
        {
            get
            {
                return m_InternalValue;
            }
            set
            {
                m_InternalValue = value;
            }
        }

        [Browsable(true)]
        public string StringValue
        {
            get
            {
                return m_StringValue;
            }
            set
            {
                m_StringValue = value;
            }
        }
    }
}
