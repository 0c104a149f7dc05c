/*
 * Copies report settings between XML settings nodes so that the reports of a package agree.
 * SetNewSetting copies one setting node's value or inner XML onto another, recursing into uniquely
 * named children, and marks the target Changed="true" through SetChanged2True.
 * SetÜbergreifendEinstellungen uses it to pull changed settings from the package's union node
 * /Reports/Union/P{PaketID}/Report/Settings into one report. CheckPaketSettings4AllReports pushes
 * changed union settings to every report or, when no union node exists, makes each shared setting
 * and date value equal to the first report's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using Torderel.Framework.Interop;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    public static class ReportPropertyHelper
    {
        /// <summary>
        /// Marks a setting element as changed: an existing Changed attribute is set to true,
        /// otherwise one is created with the text true; null does nothing, and the caller's
        /// navigator is not moved.
        /// </summary>
        public static void SetChanged2True(XPathNavigator navparent)
        {
            if (navparent != null)
            {
                XPathNavigator changedNavi = navparent.Clone();
                if (changedNavi.MoveToAttribute("Changed", ""))
                {
                    changedNavi.SetTypedValue(true);
                }
                else
                {
                    // A failed MoveToAttribute leaves the clone on the element, so the attribute
                    // is created there.
                    changedNavi.CreateAttribute("", "Changed", "", "true");
                }
            }
        }

        /// <summary>
        /// Setzt doa geänderte Attribut des neuen Wertes ins alte übernimmt Value und InnerXml
        /// </summary>
        /// <param name="nav"></param>
        /// <param name="newvaluenavi"></param>
        /// <param name="usinginnerxml">true bei komplette Übergabe des Nodes</param>
        public static void SetNewSetting(XPathNavigatorEx nav, XPathNavigatorEx newvaluenavi, bool usinginnerxml)
        {
            Guard.ArgumentNotNull(nav, "nav null");
            Guard.ArgumentNotNull(newvaluenavi, "newvaluenavi null");
            // GetAttribute returns an empty string when Paket is missing, so only an explicit
            // Paket="0" skips the copy and just traces the value; any other value, or none, lets
            // the copy proceed.
            if (nav.GetAttribute("Paket", "") != "0")
            {
                if (usinginnerxml == true)
                {
                    XPathNavigatorEx tmp = nav.Clone() as XPathNavigatorEx;
                    // Inner XML is copied only when the target already has element children or a
                    // text value; a target without either is left unchanged.
                    if (tmp.MoveToChild(XPathNodeType.Element) || tmp.MoveToChild(XPathNodeType.Text))
                    {
                        // Compares with string.Compare, which is culture-sensitive, and copies
                        // only on a difference; for an element source the text value is set first
                        // and then the source's inner XML replaces the target's content.
                        if (string.Compare(nav.InnerXml, newvaluenavi.InnerXml) != 0)
                        {
                            if (newvaluenavi.NodeType == XPathNodeType.Element)
                            {
                                nav.SetValue(newvaluenavi.Value);
                                nav.InnerXml = newvaluenavi.InnerXml;
                            }
                            else
                            {
                                nav.AppendText(newvaluenavi.Value, true);
                            }
                        }
                    }
                }
                else
                {
                    XPathNavigatorEx tmp = nav.Clone() as XPathNavigatorEx;
                    // Without the inner-XML flag only text values are copied: if the target has a
                    // text child that passes the IsRelative check, the source's text (its own, or
                    // its first text child's) goes to AppendText; a target without a text child
                    // receives the source's whole value.
                    if (tmp.MoveToChild(XPathNodeType.Text))
                    {
                        if (tmp.IsRelative == false)
                        {
                            XPathNavigatorEx navChild = newvaluenavi.Clone() as XPathNavigatorEx;
                            if (navChild.NodeType != XPathNodeType.Text)
                            {
                                navChild.MoveToChild(XPathNodeType.Text);
                            }
                            if (navChild.NodeType == XPathNodeType.Text)
                            {
                                // Fails the guard when the two texts belong to elements with
                                // different names, e.g. copying the text of an element A onto an
                                // element B.
                                Guard.ArgumentMatchesCondition(tmp.SelectSingleNode("..").Name == navChild.SelectSingleNode("..").Name, "Namen sind unterschiedlich");
                                if (nav.Value != navChild.Value)
                                {
                                    nav.AppendText(navChild.Value, true);
                                }
                            }
                        }
                    }
                    else
                    {
                        nav.AppendText(newvaluenavi.Value, true);
                    }
                    XPathNavigatorEx navOrg = newvaluenavi.Clone() as XPathNavigatorEx;
                    if (navOrg.HasChildren)
                    {
                        foreach (XPathNavigatorEx child in navOrg.SelectChildren(XPathNodeType.Element))
                        {
                            // A source child is handled only when it is the only child with its
                            // name, because the matching target child is found by name alone; e.g.
                            // for source children X, Y, Y only X is recursed into, and a missing
                            // target child is skipped.
                            if (child.Select("../" + child.Name).Count <= 1)
                            {
                                XPathNavigatorEx mynav = nav.SelectSingleNode(child.Name) as XPathNavigatorEx;
                                if (mynav != null)
                                {
                                    // The recursive call also marks each matched child changed,
                                    // subject to that child's own Paket check.
                                    SetNewSetting(mynav, child, false);
                                }
                            }
                        }
                    }
                }
                // Runs whether or not any value differed, so every call leaves Changed="true" on a
                // target whose Paket is not 0.
                SetChanged2True(nav);
            }
            else
            {
                Helper.TraceInfo(ReportsOPCodes.UIPropsWorkflow, nav.GetAttribute("Paket", ""));
            }
        }

        /// <summary>
        /// Alle Einstellungen des Paket aus der Union übernehmen nur die die geändert sind
        /// </summary>
        /// <param name="report"></param>
        public static void SetÜbergreifendEinstellungen(XPathNavigator report)
        {
            try
            {
                if (report != null)
                {
                    // The package id comes from the PaketID attribute of a Reports ancestor; e.g.
                    // PaketID 7 selects /Reports/Union/P7/Report/Settings.
                    XPathNavigator member = report.SelectSingleNode("ancestor::Reports/@PaketID");
                    Guard.ArgumentNotNull(member, "kein Paket mit id");
                    string pakid = member.Value;
                    
                    XPathNavigator navUniSetting = report.SelectSingleNode("/Reports/Union/P" + pakid + "/Report/Settings");
                    if (navUniSetting != null)
                    {
                        // First pass: each union setting marked changed is appended as a copy when
                        // the report lacks it, or otherwise copied onto the report's same-named
                        // setting with its inner XML.
                        foreach (XPathNavigatorEx navOrgChanged in navUniSetting.Select("./*[@Changed='true']"))
                        {
                            string nodename = navOrgChanged.Name;
                            XPathNavigatorEx navNewChanged = report.SelectSingleNode("./Settings/" + nodename) as XPathNavigatorEx; ;
                            if (navNewChanged == null)
                            {
                                XPathNavigatorEx navSettings = report.SelectSingleNode("./Settings") as XPathNavigatorEx;
                                navSettings.AppendChild(navOrgChanged.OuterXml);
                            }
                            else
                            {
                                ReportPropertyHelper.SetNewSetting(navNewChanged, navOrgChanged, true);
                            }
                        }
                        // Second pass: each report setting marked changed, including those just
                        // marked by the first pass, is overwritten from its union counterpart
                        // unless that counterpart has Paket="0", so the union value wins over a
                        // local change.
                        foreach (XPathNavigatorEx navSetting in report.Select("Settings/*[@Changed='true']"))
                        {
                            XPathNavigatorEx navOrgChanged = navUniSetting.SelectSingleNode(navSetting.Name) as XPathNavigatorEx;
                            if (navOrgChanged.GetAttribute("Paket", "") != "0")
                            {
                                ReportPropertyHelper.SetNewSetting(navSetting, navOrgChanged, true);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the update and is only traced, so settings changed before it
                // stay changed.
                Helper.TraceException(ReportsOPCodes.UIPropsWorkflow, ex);
            }
        }

        /// <summary>
        /// Alle Einstellungen eines Paketes aus dem ersten Auswertung auf alle gleichen Auswertungen übertragen
        /// </summary>
        /// <param name="paket"></param>
        public static void CheckPaketSettings4AllReports(XPathNavigator paket)
        {
            // Expects paket to be the Reports element itself, since its own PaketID attribute and
            // its Report children are read.
            XPathNavigator member = paket.SelectSingleNode("@PaketID");
            Guard.ArgumentNotNull(member, "kein Paket mit id");
            string pakid = member.Value;

            XPathNavigator navUniSetting = paket.SelectSingleNode("/Reports/Union/P" + pakid + "/Report/Settings");
            if (navUniSetting != null)
            {
                foreach (XPathNavigatorEx navsSourceChanged in navUniSetting.Select("./*[@Changed='true']"))
                {
                    string nodename = navsSourceChanged.Name;
                    // Values are compared by InnerText but copied as InnerXml, and reports with
                    // IgnoreSettings="true" are left out; a report setting whose text already
                    // matches keeps its own markup and descendant attributes.
                    string sourceinnervalue = navsSourceChanged.GetNode().InnerText;
                    foreach (XPathNavigator navChangedOther in paket.Select("Report[not(@IgnoreSettings='true')]/Settings/" + nodename))
                    {
                        XPathNavigatorEx newChanged = navChangedOther as XPathNavigatorEx;
                        if (newChanged.GetNode().InnerText != sourceinnervalue)
                        {
                            navChangedOther.InnerXml = navsSourceChanged.InnerXml;
                        }
                    }
                }
            }
            else
            {
                using (Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope tc = new Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(ReportsOPCodes.UIPropsWorkflow, "Correct properies"))
                {
                    try
                    {
                        // Without a union node, the shared properties are those whose descriptions
                        // are marked Union or Paket, each name gathered once into the set.
                        HashSet<string> lstuniprops = new HashSet<string>();
                        foreach (XPathNavigator nav in paket.Select("Report/Descriptions/Description[@Union='true' or @Paket='true']"))
                        {
                            // When a description has both Name and Settingsname, the one the
                            // iterator visits last is kept.
                            XPathNodeIterator iterpropname = nav.Select("@Name | @Settingsname");
                            string propname = "";
                            while (iterpropname.MoveNext())
                            {
                                propname = iterpropname.Current.Value;
                            }
                            if (!string.IsNullOrWhiteSpace(propname) && !lstuniprops.Contains(propname))
                            {
                                lstuniprops.Add(propname);
                            }
                        }
                        foreach (string prop in lstuniprops)
                        {
                            string value = null;
                            // The first report's inner XML for the property is the reference;
                            // every later report with different inner XML is traced and
                            // overwritten, e.g. values A, B, A become A, A, A.
                            foreach (XPathNavigator nav in paket.Select("Report/Settings/" + prop))
                            {
                                if (value == null)
                                {
                                    value = nav.InnerXml;
                                }
                                if (nav.InnerXml != value)
                                {
                                    Helper.TraceError(ReportsOPCodes.UIPropsWorkflow, "correct properies:" + Environment.NewLine + nav.InnerXml + Environment.NewLine + value);
                                    nav.InnerXml = value;
                                }
                            }
                        }
                        CorrectDateTime(paket);
                        
                    }
                    catch (Exception ex)
                    {
                        Helper.TraceException(ReportsOPCodes.UIPropsWorkflow, ex);
                    }
                    // Also runs after a traced exception, since the catch does not rethrow.
                    tc.Done();
                }
            }
        }

        /// <summary>
        /// Acts only when some shared description uses the date box control; the listed date
        /// attributes are then aligned one path at a time.
        /// </summary>
        private static void CorrectDateTime(XPathNavigator paket)
        {
            XPathNavigator navReport1DateBox = paket.SelectSingleNode("Report/Descriptions/Description[(@Union='true' or @Paket='true') and @ControlType='Torderel.Irw.BusinessComponents.Common.StandardUI.InternalShares.DateBoxSmartPart']");
            if (navReport1DateBox != null)
            {
                Correct1DatetimeValue(paket, navReport1DateBox, "@Value");
                Correct1DatetimeValue(paket, navReport1DateBox, "Month/ValueFrom/@Begin");
                Correct1DatetimeValue(paket, navReport1DateBox, "Month/ValueFrom/@End");
                Correct1DatetimeValue(paket, navReport1DateBox, "MonthRange/ValueFrom/@Begin");
                Correct1DatetimeValue(paket, navReport1DateBox, "MonthRange/ValueFrom/@End");
                Correct1DatetimeValue(paket, navReport1DateBox, "MonthRange/ValueTo/@Begin");
                Correct1DatetimeValue(paket, navReport1DateBox, "MonthRange/ValueTo/@End");
                Correct1DatetimeValue(paket, navReport1DateBox, "QuarterStandard/ValueFrom/@Begin");
                Correct1DatetimeValue(paket, navReport1DateBox, "QuarterStandard/ValueFrom/@End");
            }
        }

        /// <summary>
        /// Across the shared date box descriptions of all reports, the first value found at the
        /// path is the reference and every different value is set to it; a path found nowhere
        /// changes nothing.
        /// </summary>
        private static void Correct1DatetimeValue(XPathNavigator paket, XPathNavigator descnavi, string what)
        {
            string value = null;
            foreach (XPathNavigator nav in paket.Select("Report/Descriptions/Description[(@Union='true' or @Paket='true') and @ControlType='Torderel.Irw.BusinessComponents.Common.StandardUI.InternalShares.DateBoxSmartPart']/" + what))
            {
                if (value == null)
                {
                    value = nav.Value;
                }
                if (nav.Value != value)
                {
                    Helper.TraceError(ReportsOPCodes.UIPropsWorkflow, "correct properies:" + Environment.NewLine + nav.InnerXml + Environment.NewLine + value);
                    nav.SetValue(value);
                }
            }
        }
    }
}
