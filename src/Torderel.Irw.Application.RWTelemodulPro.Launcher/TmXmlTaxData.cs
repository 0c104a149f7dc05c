/*
 * Reads and updates a tax filing held as an XmlDocument rooted at ERKLAERUNGS_UEBERMITTLUNG, and
 * also carries a second document plus PDF and RTF byte arrays that are only stored. Most getters
 * pass an absolute XPath to GetNodeFromTorderelXML, while the EOR helpers match elements by local
 * name anywhere in the tree, ignoring namespace and depth. Assigning XmlDocumentTorderel
 * immediately derives the filing type. Send bookkeeping is written under INFO_DATEN by
 * AppendDatumUhrzeitVersand, AppendVersandStatus and AppendElsterInfo. GetStatus,
 * HasTransferticket, GetTransferticket and GetElsterInfo read it back, and ClearTransferInfo
 * removes it.
 */
using System;
using System.Xml;
using System.Text;

namespace Torderel.Irw.Application.RWTelemodulPro.Launcher 
{

	public enum CheckUpdateResult
	{
		TelemodulUpdateUnnecessary = 0,
		TelemodulUpdatePossible = 1,
		TelemodulUpdateNecessary = 2,
        TelemodulUpdateNotFound = 3
	};

    /// <summary>
    /// Wraps one filing held as XML. Every getter reads the Torderel document and returns an empty
    /// string when it is null or the node is absent; the Append and Set methods require a loaded
    /// document and expect an ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN element.
    /// </summary>
    public class TmXmlTaxData
    {
        /// <summary>
        /// Filing kinds; GetAnmeldungstyp maps ANMELDUNGSTYP texts to TM_USTVA through
        /// TM_LOHNSTEUER, and TM_NOTSET is the initial value of the backing field.
        /// </summary>
        public enum Anmeldungstyp
        {
            TM_NOTSET = 0,
            TM_USTVA = 1,
            TM_UST111 = 2,
            TM_DAUERFRISTVERLAENGERUNG = 3,
            TM_LOHNSTEUER = 4,
            TM_EBILANZ = 5
        };

        /// <summary>
        /// Main filing document; every getter and setter in the class works on it, and the getters
        /// treat null as a document with no matching nodes.
        /// </summary>
        private XmlDocument xmlDocumentTorderel;
        public XmlDocument XmlDocumentTorderel
        {
            get { return xmlDocumentTorderel; }
            // Re-derives the filing type on each assignment; a null or unrecognised document
            // leaves the previous type in place, because GetAnmeldungstyp only assigns on an exact
            // match.
            set 
            { 
                xmlDocumentTorderel = value;
                GetAnmeldungstyp();
            }
        }

        /// <summary>
        /// Second document kept for callers; no method in this class reads or changes it.
        /// </summary>
        private XmlDocument xmlDocumentElster;
        public XmlDocument XmlDocumentElster
        {
            get { return xmlDocumentElster; }
            set { xmlDocumentElster = value; }
        }

        /// <summary>
        /// The PDF and RTF byte arrays are only stored and returned here, never parsed.
        /// </summary>
        private byte[] pdfBlob;
        public byte[] PdfBlob
        {
            get { return pdfBlob; }
            set { pdfBlob = value; }
        }

        private byte[] rtfBlob;
        public byte[] RtfBlob
        {
            get { return rtfBlob; }
            set { rtfBlob = value; }
        }

        /// <summary>
        /// Set by GetAnmeldungstyp or directly through the property; starts at TM_NOTSET (0).
        /// </summary>
        private Anmeldungstyp xmlDocumentTorderelAnmeldungstyp;
        public Anmeldungstyp XmlDocumentTorderelAnmeldungstyp
        {
            get { return xmlDocumentTorderelAnmeldungstyp; }
            set { xmlDocumentTorderelAnmeldungstyp = value; }
        }

        /// <summary>
        /// This and the next three ints start at -1 and are only stored and returned by this class.
        /// </summary>
        int m_MdtId = -1;
        public int MdtId
        {
            get { return m_MdtId; }
            set { m_MdtId = value; }
        }

       int m_WjBegin = -1;
        public int WjBegin
        {
            get { return m_WjBegin; }
            set { m_WjBegin = value; }
        }

       int m_Berater = -1;
        public int Berater
        {
            get { return m_Berater; }
            set { m_Berater = value; }
        }
       int m_Mandant = -1;
        public int Mandant
        {
            get { return m_Mandant; }
            set { m_Mandant = value; }
        }

        /// <summary>
        /// Returns the raw ANMELDUNGSTYP text and, as a side effect, sets the filing type when the
        /// text equals one of four labels exactly; the comparison is case- and
        /// whitespace-sensitive, and any other text, including empty, leaves the field unchanged.
        /// </summary>
        public string GetAnmeldungstyp()
        {
            string strReturn = string.Empty;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/ANMELDUNGSTYP");
            switch (strReturn)
            {
                case "Umsatzsteuer-Voranmeldung":
                    xmlDocumentTorderelAnmeldungstyp = Anmeldungstyp.TM_USTVA;
                    break;
                case "Anmeldung der Sondervorauszahlung":
                    xmlDocumentTorderelAnmeldungstyp = Anmeldungstyp.TM_UST111;
                    break;
                case "Antrag auf Dauerfristverlängerung":
                    xmlDocumentTorderelAnmeldungstyp = Anmeldungstyp.TM_DAUERFRISTVERLAENGERUNG;
                    break;
                case "Anmeldung der Lohnsteuer":
                    xmlDocumentTorderelAnmeldungstyp = Anmeldungstyp.TM_LOHNSTEUER;
                    break;
                default:
                    break;
            }

            return strReturn;
        }

        /// <summary>
        /// Reads VORSATZ/LANDESNUMMER, the same path GetBuland reads.
        /// </summary>
        public string GetLandesnummer()
        {
            string strReturn = string.Empty;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/VORSATZ/LANDESNUMMER");
            return strReturn;
        }

        public string GetKundenInfo()
        {
            string strReturn = string.Empty;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/KUNDENINFO");
            return strReturn;
        }

        public string GetNameMandant()
        {
            string strReturn = string.Empty;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZVAR/INFO_KZ_9/NAME_MANDANT");
            return strReturn;
        }

        public string GetSteuerNr()
        {
            string stSteuernr = string.Empty;
            stSteuernr = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/STEUERNUMMER");
            return stSteuernr;
        }

        /// <summary>
        /// Writes the first element named STEUERNUMMER anywhere in the document, which need not be
        /// the INFO_DATEN one GetSteuerNr reads; nothing is created when none exists, yet the input
        /// is still returned. Needs a loaded document.
        /// </summary>
        public string SetSteuerNr(string steuernr)
        {
            string strReturn = string.Empty;
            strReturn = SetTorderelEORData("STEUERNUMMER", steuernr);
            return strReturn;
        }

        /// <summary>
        /// With no loaded document nothing changes and empty text is returned; otherwise the input
        /// text is returned.
        /// </summary>
        public string SetKundeninfo(string Kundeninfo)
        {
            string strReturn = string.Empty;

            // Presence is tested by local name anywhere in the tree, the same way
            // SetTorderelEORData finds the node it then updates.
            string searchString = "//*[local-name() = 'KUNDENINFO']";
            if (xmlDocumentTorderel != null)
            {
                XmlNodeList tempNodeList = xmlDocumentTorderel.SelectNodes(searchString);

                if (tempNodeList.Count > 0)
                {
                    strReturn = SetTorderelEORData("KUNDENINFO", Kundeninfo);
                }
                else
                {
                    // Without any KUNDENINFO, a new one is appended as the last child of
                    // INFO_DATEN; that element must exist, or appending to the null parent throws.
                    XmlNode ownNode = xmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN");
                    appendSubNodeTorderel(ref xmlDocumentTorderel, ref ownNode, "KUNDENINFO", Kundeninfo);
                    strReturn = Kundeninfo;
                }

            }

            return strReturn;
        }

        /// <summary>
        /// Ensures a DATUM_VERSAND and an UHRZEIT_VERSAND under INFO_DATEN, then writes the date
        /// and time, each tagged with a type attribute. Requires a loaded document with INFO_DATEN;
        /// existing elements are reused, so repeated calls overwrite rather than duplicate.
        /// </summary>
        public void AppendDatumUhrzeitVersand(DateTime newDateTime)
        {
            //create new DATUM_VERSAND and UHRZEIT_VERSAND node 

            XmlNodeList tempNodeList = xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/DATUM_VERSAND");
            XmlNodeList tempNodeList2 = xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/UHRZEIT_VERSAND");
            XmlNode ownNode = xmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN");
            

            // Missing elements are appended empty and filled below, so new and existing elements
            // share one write path.
            if (tempNodeList.Count == 0)
            {
                appendSubNodeTorderel(ref xmlDocumentTorderel, ref ownNode, "DATUM_VERSAND", "");
            }
            if (tempNodeList2.Count == 0)
            {
                appendSubNodeTorderel(ref xmlDocumentTorderel, ref ownNode, "UHRZEIT_VERSAND", "");
            }

            // GetStatus later cuts this yyyy-MM-dd text by character position, so the zero-padded,
            // fixed-width layout must stay as it is.
            string dateSend = newDateTime.ToString("yyyy-MM-dd");
            string timeSend = newDateTime.ToString("HH:mm:ss");

            // Selected again after the optional appends so both references are non-null; if
            // duplicates exist, only the first of each is updated.
            XmlNode datumVersand = xmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/DATUM_VERSAND");
            XmlNode uhrzeitVersand = xmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/UHRZEIT_VERSAND");

            XmlNode newAtt = null;
            XmlAttributeCollection attributeCollection = datumVersand.Attributes;
            newAtt = xmlDocumentTorderel.CreateAttribute("type");
            newAtt.Value = "datum";
            // SetNamedItem replaces an existing type attribute instead of adding a second one.
            attributeCollection.SetNamedItem(newAtt);
            datumVersand.InnerText = dateSend;

            newAtt = null;
            attributeCollection = uhrzeitVersand.Attributes;
            newAtt = xmlDocumentTorderel.CreateAttribute("type");
            newAtt.Value = "uhrzeit";
            attributeCollection.SetNamedItem(newAtt);
            uhrzeitVersand.InnerText = timeSend;
        }

        /// <summary>
        /// Creates an element with no namespace, converts value from Encoding.Default bytes to
        /// ISO-8859-15 and back to text, so characters ISO-8859-15 cannot hold are replaced, and
        /// appends the element as the last child of pNodeParent. A null parent throws.
        /// </summary>
        private void appendSubNodeTorderel(ref XmlDocument retDocument, ref XmlNode pNodeParent, String nodename, string value)
        {
            XmlNode pNodeChild = retDocument.CreateNode(XmlNodeType.Element, nodename, "");
            Encoding xmlenc = Encoding.GetEncoding("iso-8859-15");
            Encoding eccode = Encoding.Default;

            byte[] sourcebyte = eccode.GetBytes(value);
            byte[] converted = Encoding.Convert(eccode, xmlenc, sourcebyte);

            char[] chast = new char[xmlenc.GetCharCount(converted, 0, converted.Length)];
            xmlenc.GetChars(converted, 0, converted.Length, chast, 0);

            string txt = new string(chast);
            pNodeChild.InnerText = txt;

            pNodeParent.AppendChild(pNodeChild);
        }

        /// <summary>
        /// Same as appendSubNodeTorderel, except that the element is created in the ELSTER schema
        /// namespace.
        /// </summary>
        private void appendSubNode(ref XmlDocument retDocument, ref XmlNode pNodeParent, String nodename, string value)
        {

            // Elements made in this namespace are matched by local-name() queries, but not by the
            // unprefixed absolute paths GetNodeFromTorderelXML uses.
            XmlNode pNodeChild = retDocument.CreateNode(XmlNodeType.Element, nodename, "http://www.elster.de/2002/XMLSchema");
            Encoding xmlenc = Encoding.GetEncoding("iso-8859-15");
            Encoding eccode = Encoding.Default;

            byte[] sourcebyte = eccode.GetBytes(value);
            byte[] converted = Encoding.Convert(eccode, xmlenc, sourcebyte);

            char[] chast = new char[xmlenc.GetCharCount(converted, 0, converted.Length)];
            xmlenc.GetChars(converted, 0, converted.Length, chast, 0);

            string txt = new string(chast);
            pNodeChild.InnerText = txt;

            pNodeParent.AppendChild(pNodeChild);
        }


        /// <summary>
        /// Creates VERSANDSTATUS under INFO_DATEN if absent and replaces its text;
        /// HasTransferticket and GetTransferticket later search this text for a Transferticket
        /// marker.
        /// </summary>
        public void AppendVersandStatus(string strTransferticket)
        {

            //create new Versandstatus node 

            XmlNodeList tempNodeList = xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/VERSANDSTATUS");
            XmlNode ownNode = xmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN");

            if (tempNodeList.Count == 0)
            {
                // Appended empty so the single select-and-set below handles both new and existing
                // nodes.
                appendSubNodeTorderel(ref xmlDocumentTorderel, ref ownNode, "VERSANDSTATUS", "");
            }

            XmlNode statusVersand = xmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/VERSANDSTATUS");
            statusVersand.InnerText = strTransferticket;
        }

        /// <summary>
        /// Removes every element the three Append methods write, after which GetStatus returns
        /// Ungesendet and HasTransferticket returns false. Needs a loaded document.
        /// </summary>
        public void ClearTransferInfo()
        {
            RemoveNodeFromTorderelXml("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/DATUM_VERSAND");
            RemoveNodeFromTorderelXml("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/UHRZEIT_VERSAND");
            RemoveNodeFromTorderelXml("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/VERSANDSTATUS");
            RemoveNodeFromTorderelXml("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/ELSTERINFO");
        }

        private void RemoveNodeFromTorderelXml(String searchString)
        {
            string strReturn = string.Empty;

            XmlNodeList tempNodeList = xmlDocumentTorderel.SelectNodes(searchString);
            if (tempNodeList.Count > 0)
            {
                
                // Walks the matches from last to first and detaches each from its own parent, so
                // duplicates are removed as well.
                for (int i = tempNodeList.Count - 1; i >= 0; i--)
                {
                    tempNodeList[i].ParentNode.RemoveChild(tempNodeList[i]);
                }
            }
        }

        /// <summary>
        /// Creates ELSTERINFO under INFO_DATEN if absent and replaces its text; requires a loaded
        /// document containing INFO_DATEN.
        /// </summary>
        public void AppendElsterInfo(string strElsterInfo)
        {

            //create new Elsterinfo node 

            XmlNodeList tempNodeList = xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/ELSTERINFO");

            XmlNode ownNode = xmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN");

            if (tempNodeList.Count == 0)
            {
                appendSubNodeTorderel(ref xmlDocumentTorderel, ref ownNode, "ELSTERINFO", "");
            }
            XmlNode infoElster = xmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/ELSTERINFO");
            infoElster.InnerText = strElsterInfo;

        }


        /// <summary>
        /// Zusammensetzen der Berater-Daten
        /// </summary>
        public string GetKz09()
        {
            string strReturn = string.Empty;
            string strTel = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZVAR/INFO_KZ_9/TEL_VORWAHL");
            // Caps per field: area code 6, number 14, adviser name 25, job title 15, client name
            // 25; with the five-character prefix and five asterisks these add up to exactly 95.
            int strTelLaenge = Math.Min(strTel.Length, 6);
            string strTel2 = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZVAR/INFO_KZ_9/TEL_ANSCHLUSS");
            int strTel2Laenge = Math.Min(strTel2.Length, 14);
            string strName = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZVAR/INFO_KZ_9/NAME_BERATER");
            int strNameLaenge = Math.Min(strName.Length, 25);
            string strBeruf = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZVAR/INFO_KZ_9/BERUFSBEZEICHNUNG");
            int strBerufLaenge = Math.Min(strBeruf.Length, 15);
            string strNameMandant = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZVAR/INFO_KZ_9/NAME_MANDANT");
            int strNameMLaenge = Math.Min(strNameMandant.Length, 25);

            // Example: name A, title B, phones 1 and 2, client C gives 00555*A*B*1*2*C, 15
            // characters, which is kept as is.
            strReturn = "00555" + "*" + strName + "*" + strBeruf + "*" + strTel + "*" + strTel2 + "*" + strNameMandant;
            if (strReturn.Length > 95)
            {
                // Only when the joined text exceeds 95 is every field cut to its cap, so a long
                // name is shortened even if other fields are short; the result then has at most 95
                // characters.
                strReturn = "00555" + "*" + strName.Substring(0, strNameLaenge) + "*" + strBeruf.Substring(0, strBerufLaenge) + "*" + strTel.Substring(0, strTelLaenge) + "*" + strTel2.Substring(0, strTel2Laenge) + "*" + strNameMandant.Substring(0, strNameMLaenge);
            }
            // For a null document the getters above returned empty text, so the joined string
            // 00555***** is built anyway and replaced here by empty text.
            if (xmlDocumentTorderel == null)
            {
                strReturn = string.Empty;
            }
            else if (xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/PRUEFSATZ/Unternehmer").Count > 0 || xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/PRUEFSATZ/Berater").Count > 0 || xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/PRUEFSATZ/Mandant").Count > 0)
            {
                // When PRUEFSATZ holds Unternehmer, Berater or Mandant data, only the bare prefix
                // is returned and the INFO_KZ_9 fields are ignored.
                strReturn = "00555";
            }
            return strReturn;
        }

        public string GetZeitraumText()
        {
            string strReturn = string.Empty;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/ZEITRAUMTEXT");
            return strReturn;
        }

        public string GetBetrag()
        {
            string strReturn = string.Empty;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/BETRAG");
            return strReturn;
        }

        public string GetFamt()
        {
            string strReturn = string.Empty;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/PRUEFSATZ/EMPFAENGER/NAME");
            return strReturn;
        }

        /// <summary>
        /// Reads a two-digit JAHR and widens it: values above 69 go to the 1900s and the rest to
        /// the 2000s, so 70 gives 1970 and 05 gives 2005. A missing or non-numeric value parses to
        /// 0 and therefore becomes 2000.
        /// </summary>
        public int GetJahr()
        {
            string strReturn = string.Empty;
            int iReturn = -1;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZSTAT/VA_ZEITRAUM/JAHR");
            int.TryParse(strReturn, out iReturn);
            if (iReturn > 69)
            {
                iReturn = iReturn + 1900;
            }
            else
            {
                iReturn = iReturn + 2000;
            }
            return iReturn;
        }

        /// <summary>
        /// A missing or non-numeric ZEITRAUM yields 0, because TryParse overwrites the initial -1.
        /// </summary>
        public int GetZeitraum()
        {
            string strReturn = string.Empty;
            int iReturn = -1;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZSTAT/VA_ZEITRAUM/ZEITRAUM");
            int.TryParse(strReturn, out iReturn);
            return iReturn;
        }


        public string GetBuland()
        {
            string strReturn = string.Empty;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/VORSATZ/LANDESNUMMER");
            return strReturn;
        }

        /// <summary>
        /// True whenever KZ010 has any text at all; the value itself is not inspected.
        /// </summary>
        public bool GetBerichtigung()
        {
            string strBerichtigung = string.Empty;
            strBerichtigung = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZVAR/KZ010");
            return !string.IsNullOrEmpty(strBerichtigung);
        }

        /// <summary>
        /// Returns only the first character of Festschreibung, or a space when it is absent or
        /// empty.
        /// </summary>
        public Char GetFestschreibestatus()
        {
            string strTmp = string.Empty;
            Char retValue = ' ';
            strTmp = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/GoBD_DATEN/Festschreibung");
            if (string.IsNullOrEmpty(strTmp) == false)
            {
                retValue = strTmp[0];
            };
            return retValue;
        }

        public string GetVersionProgrammtabellen()
        {
            string strTmp = string.Empty;
            strTmp = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/GoBD_DATEN/VersionProgrammtabellen");
            return strTmp;
        }

        /// <summary>
        /// True only for exactly J; j, Ja or a missing node all give false.
        /// </summary>
        public bool GetKonsolidierung()
        {
            string strTmp = string.Empty;
            strTmp = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/GoBD_DATEN/Kennzeichen_Konsolidierung");
            return (strTmp == "J");
        }

        /// <summary>
        /// Maps the DueArt code to a label: a missing value stays empty, non-numeric text is
        /// treated as code 2, and codes without a case, such as 6, 7 or 9, give empty text.
        /// </summary>
        public string GetDueArtFullText()
        {
            string strTmp = string.Empty;
            strTmp = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/GoBD_DATEN/DueArt");
            if (!String.IsNullOrEmpty(strTmp))
            {
                Int32 tmpInt = 2;
                // TryParse sets tmpInt to 0 on failure, which is why the default of 2 is restored
                // afterwards.
                if (!Int32.TryParse(strTmp, out tmpInt))
                {
                    tmpInt = 2;
                }
                Int32 retValue = tmpInt;
                switch (retValue)
                {
                    case 1: 
                        strTmp = "DÜ über TORDEREL-RZ";
                        break;
                    case 2:
                        strTmp = "Übergabe an Telemodul";

                        break;
                    case 3:
                        strTmp = "Datei für Telemodul";

                        break;
                    case 4:
                        strTmp = "DÜ Formulare Rechnungswesen – Daten direkt senden";

                        break;
                    case 5:
                        strTmp = "DÜ Formulare Rechnungswesen – Daten bereitstellen";

                        break;
                    case 8: 
                        strTmp = "DÜ über TORDEREL-RZ direkt";

                    break;
                    default:
                        strTmp = string.Empty;
                        break;
                }

            }
            return strTmp;
        }

        /// <summary>
        /// Returns the first character of DueArt, or null when it is missing or empty; unlike
        /// GetDueArtFullText nothing is checked, so 12 gives '1'.
        /// </summary>
        public Char? GetDueArt()
        {
            string strTmp = null;
            Char? retValue = null;
            strTmp = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/GoBD_DATEN/DueArt");
            if (!String.IsNullOrEmpty(strTmp))
            {
                retValue = strTmp[0];
            }
            return retValue;
        }

        /// <summary>
        /// Parses Erstellungszeitpunkt as yyyyMMddHHmmss with invariant culture; inner whitespace
        /// is tolerated, and a mismatch or missing node returns null instead of throwing.
        /// </summary>
        public DateTime? GetErstellungszeitpunkt()
        {
            string strTmp = String.Empty;
            strTmp = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/GoBD_DATEN/Erstellungszeitpunkt");
            System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.InvariantCulture;
            string sFormat = "yyyyMMddHHmmss";
            DateTime tmpTime = DateTime.Now;
            DateTime? retValue = null;

            if (DateTime.TryParseExact(strTmp, sFormat, cultureInfo, System.Globalization.DateTimeStyles.AllowInnerWhite, out tmpTime))
            {
                retValue = tmpTime;
            }
            else
            {
                retValue = null;
            }
            return retValue;
        }

        /// <summary>
        /// Returns Ungesendet only when date, time and status are all empty; otherwise it joins the
        /// reordered date, the time and the status with single spaces, leaving blank gaps for empty
        /// parts.
        /// </summary>
        public string GetStatus()
        {
            string strReturn = string.Empty;
            string strVersandDatum;
            string strVersandZeit;
            string strVersandStatus;
            strVersandDatum = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/DATUM_VERSAND");
            strVersandZeit = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/UHRZEIT_VERSAND");
            strVersandStatus = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/VERSANDSTATUS");
            string strDatum = string.Empty;
            if (!string.IsNullOrEmpty(strVersandDatum))
            {
                // Reorders yyyy-MM-dd into dd.MM.yyyy by position; a stored date shorter than ten
                // characters makes Substring throw.
                strDatum = strVersandDatum.Substring(8, 2) + "." + strVersandDatum.Substring(5, 2) + "." + strVersandDatum.Substring(0, 4);
            }
            if (string.IsNullOrEmpty(strVersandDatum) && string.IsNullOrEmpty(strVersandZeit) && string.IsNullOrEmpty(strVersandStatus))
            {
                strReturn = "Ungesendet";
            }
            else
            {
                strReturn = strDatum + " " + strVersandZeit + " " + strVersandStatus;
            }
            return strReturn;
        }

        /// <summary>
        /// tag is appended to the path as given, so it must form a valid XPath step; only Name
        /// falls back to INFO_KZ_9/NAME_MANDANT.
        /// </summary>
        public string GetMandantParam(string tag)
        {
            string strReturn = string.Empty;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/PRUEFSATZ/Mandant/" + tag);
            if (string.IsNullOrEmpty(strReturn) && tag == "Name")
            {
                strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZVAR/INFO_KZ_9/NAME_MANDANT");
            }
            return strReturn;
        }

        public string GetUnternehmerParam(string tag)
        {
            string strReturn = string.Empty;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/PRUEFSATZ/Unternehmer/" + tag);
            return strReturn;
        }

        /// <summary>
        /// Name, Telefon and Bezeichnung fall back to INFO_KZ_9 fields when the PRUEFSATZ/Berater
        /// value is empty; Telefon joins area code and number without a separator.
        /// </summary>
        public string GetBeraterParam(string tag)
        {
            string strReturn = string.Empty;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/PRUEFSATZ/Berater/" + tag);

            if (string.IsNullOrEmpty(strReturn) && tag == "Name")
            {
                strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZVAR/INFO_KZ_9/NAME_BERATER");
            }
            if (string.IsNullOrEmpty(strReturn) && tag == "Telefon")
            {
                strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZVAR/INFO_KZ_9/TEL_VORWAHL") +
                            GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZVAR/INFO_KZ_9/TEL_ANSCHLUSS");
            }
            if (string.IsNullOrEmpty(strReturn) && tag == "Bezeichnung")
            {
                strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZVAR/INFO_KZ_9/BERUFSBEZEICHNUNG");
            }

            return strReturn;
        }

        /// <summary>
        /// True when PRUEFSATZ has a Berater or Mandant element; an Unternehmer element alone,
        /// which GetKz09 does take into account, gives false here.
        /// </summary>
        public bool IsNewFormat()
        {
            bool bRetVal = false;

            XmlNodeList nodeList = null;

            if (xmlDocumentTorderel == null)
            {
                return bRetVal;
            }
            nodeList = xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/PRUEFSATZ/Berater");
            if (nodeList.Count > 0)
            {
                bRetVal = true;
            }
            nodeList = xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/PRUEFSATZ/Mandant");
            if (nodeList.Count > 0)
            {
                bRetVal = true;
            }

            return bRetVal;
        }

        /// <summary>
        /// Shared reader for absolute paths: returns the InnerText of the first match, which
        /// includes the text of all descendants, or empty text for a null document or no match.
        /// Unprefixed steps match only elements without a namespace.
        /// </summary>
        public string GetNodeFromTorderelXML(String searchString)
        {
            string strReturn = string.Empty;
            if (xmlDocumentTorderel != null)
            {
                XmlNodeList tempNodeList = xmlDocumentTorderel.SelectNodes(searchString);
                if (tempNodeList.Count > 0)
                {
                    strReturn = tempNodeList.Item(0).InnerText;
                }
            }
            return strReturn;
        }

        /// <summary>
        /// Finds the first element with this local name anywhere, regardless of namespace or depth;
        /// the name is placed inside a quoted XPath literal, so it must not contain a single quote.
        /// </summary>
        public string GetTorderelEORData(String searchString)
        {
            string strReturn = string.Empty;

            string search = "//*[local-name() = '" + searchString + "']";
            if (xmlDocumentTorderel != null)
            {
                XmlNodeList tempNodeList = xmlDocumentTorderel.SelectNodes(search);
                if (tempNodeList.Count > 0)
                {
                    strReturn = tempNodeList.Item(0).InnerText;
                }

            }
            return strReturn;
        }

        /// <summary>
        /// Overwrites the first element with this local name anywhere in the document; nothing is
        /// created when none matches, yet newData is returned either way. Unlike the getter it
        /// requires a loaded document.
        /// </summary>
        public string SetTorderelEORData(String searchString, string newData)
        {
            string strReturn = string.Empty;

            string _search = "//*[local-name() = '" + searchString + "']";
            XmlNodeList tempNodeList = xmlDocumentTorderel.SelectNodes(_search);
            if (tempNodeList.Count > 0)
            {
                tempNodeList.Item(0).InnerText = newData;
            }


            return newData;
        }

        /// <summary>
        /// Concatenates four parts found by local name; LANDESNUMMER is not included, and a missing
        /// part contributes empty text.
        /// </summary>
        public string GetSteuernummer()
        {
            string strReturn = string.Empty;

            strReturn = GetTorderelEORData("FINANZAMTSNUMMER") + GetTorderelEORData("BEZIRKSNUMMER") + GetTorderelEORData("UNTERSCHEIDUNGSNUMMER") + GetTorderelEORData("PRUEFZIFFER");

            return strReturn;

        }

        /// <summary>
        /// Combines DATUM_ERSTELLUNG and UHRZEIT_ERSTELLUNG as yyyy-MM-dd HH:mm:ss; ParseExact
        /// throws FormatException when either is missing or formatted differently.
        /// </summary>
        public DateTime GetDatumErstellung()
        {
            string strDatumErstellung = GetTorderelEORData("DATUM_ERSTELLUNG");
            string strUhrzeitErstellung = GetTorderelEORData("UHRZEIT_ERSTELLUNG");
            string strDateTimeErstellung = strDatumErstellung + " " + strUhrzeitErstellung;
            System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.InvariantCulture;
            string format = "yyyy-MM-dd HH:mm:ss";
            DateTime dtReturn = DateTime.ParseExact(strDateTimeErstellung, format, provider);
            return dtReturn;

        }

        /// <summary>
        /// Acts only on a 13-character number and otherwise returns the input unchanged. Parts are
        /// cut by position: for 1234567890123, LANDESNUMMER is 12, FINANZAMTSNUMMER 1234,
        /// BEZIRKSNUMMER 5678, UNTERSCHEIDUNGSNUMMER 9012 and PRUEFZIFFER 3.
        /// </summary>
        public string SetSteuernummer(string steuernummer)
        {
            if (!string.IsNullOrEmpty(steuernummer))
            {
                if (steuernummer.Length > 0)
                {
                    if (steuernummer.Length == 13)
                    {
                        string strLNr = steuernummer.Substring(0, 2);
                        string strFANr = steuernummer.Substring(0, 4);
                        string strBeNr = steuernummer.Substring(4, 4);
                        string strUntNr = steuernummer.Substring(8, 4);
                        string strPZ = steuernummer.Substring(12, 1);
                        XmlNode ownNode = xmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZSTAT/ORDNUNGSNUMMER");

                         // Existence is checked before any write, so the appends below only fill
                         // missing parts under ORDNUNGSNUMMER; parts that already exist keep their
                         // old text.
                         XmlNodeList landesNummer = xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZSTAT/ORDNUNGSNUMMER/LANDESNUMMER");
                         XmlNodeList finanzamtsNummer = xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZSTAT/ORDNUNGSNUMMER/FINANZAMTSNUMMER");
                         XmlNodeList bezirksNummer = xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZSTAT/ORDNUNGSNUMMER/BEZIRKSNUMMER");
                         XmlNodeList unterscheidungsNummer = xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZSTAT/ORDNUNGSNUMMER/UNTERSCHEIDUNGSNUMMER");
                         XmlNodeList pruefZiffer = xmlDocumentTorderel.SelectNodes("/ERKLAERUNGS_UEBERMITTLUNG/DATENSATZSTAT/ORDNUNGSNUMMER/PRUEFZIFFER");
                         // Updates the first LANDESNUMMER in document order, which may be the
                         // VORSATZ one rather than the one under ORDNUNGSNUMMER.
                         SetTorderelEORData("LANDESNUMMER", strLNr);
                         if (landesNummer.Count == 0)
                         {
                             // Missing parts are appended at the end of ORDNUNGSNUMMER in this
                             // fixed order; ORDNUNGSNUMMER itself must exist, or the append
                             // throws.
                             appendSubNodeTorderel(ref xmlDocumentTorderel, ref ownNode, "LANDESNUMMER", strLNr);
                         }
                         if (finanzamtsNummer.Count == 0)
                         {
                             appendSubNodeTorderel(ref xmlDocumentTorderel, ref ownNode, "FINANZAMTSNUMMER", strFANr);
                         }
                         if (bezirksNummer.Count == 0)
                         {
                             appendSubNodeTorderel(ref xmlDocumentTorderel, ref ownNode, "BEZIRKSNUMMER", strBeNr);
                         }
                         if (unterscheidungsNummer.Count == 0)
                         {
                             appendSubNodeTorderel(ref xmlDocumentTorderel, ref ownNode, "UNTERSCHEIDUNGSNUMMER", strUntNr);
                         }
                         if (pruefZiffer.Count == 0)
                         {
                             appendSubNodeTorderel(ref xmlDocumentTorderel, ref ownNode, "PRUEFZIFFER", strPZ);
                         }




                    }
                }
            }
            return steuernummer;
        }

        public string GetHerkunft()
        {
            string strReturn = string.Empty;
            strReturn = GetNodeFromTorderelXML("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/HERKUNFT");
            return strReturn;
        }

        /// <summary>
        /// Stored for callers only; no method in this class reads it.
        /// </summary>
        private string filename = string.Empty;
        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }

        /// <summary>
        /// ist in der Datei ein Transferticket vorhanden?
        /// </summary>
        /// <returns>true - vorhanden, false - nicht vorhanden</returns>
        public bool HasTransferticket()
        {
            string nodeLocalName = string.Empty;
            bool retValue = false;
            XmlNode tmpNode = null;
            if (xmlDocumentTorderel != null)
            {
                tmpNode = xmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/VERSANDSTATUS");
            }
            if (tmpNode != null)
            {
                nodeLocalName = tmpNode.InnerText;
                if (!string.IsNullOrEmpty(nodeLocalName))
                {
                    // Only VERSANDSTATUS is examined, and the marker may appear anywhere in its
                    // text.
                    retValue = nodeLocalName.Contains("Transferticket:");
                }
            }
            return retValue;
        }

        /// <summary>
        /// Returns the text after the last "Transferticket: " in VERSANDSTATUS, so "OK
        /// Transferticket: X1" gives X1; without the marker, the node or a loaded document it
        /// returns empty text.
        /// </summary>
        public string GetTransferticket()
        {
            string nodeLocalName = string.Empty;
            bool bTT = false;
            XmlNode tmpNode = null;
            if (xmlDocumentTorderel != null)
            {
                tmpNode = xmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/VERSANDSTATUS");
            }

            if (tmpNode != null)
            {
                nodeLocalName = tmpNode.InnerText;
                bTT = nodeLocalName.Contains("Transferticket:");

                if (bTT == true)
                {
                    int first = nodeLocalName.LastIndexOf("Transferticket: ");
                    nodeLocalName = nodeLocalName.Substring(first + "Transferticket: ".Length, nodeLocalName.Length - first - "Transferticket: ".Length);
                }
                else
                {
                    nodeLocalName = string.Empty;
                }
            }
            return nodeLocalName;
        }

        /// <summary>
        /// Returns ELSTERINFO text as written by AppendElsterInfo, or empty text when the node or
        /// the document is missing.
        /// </summary>
        public string GetElsterInfo()
        {
            string nodeLocalName = string.Empty;
            if (xmlDocumentTorderel != null)
            {
                XmlNode tmpNode = xmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/INFO_DATEN/ELSTERINFO");
                if (tmpNode != null)
                {
                    nodeLocalName = tmpNode.InnerText;
                }
            }
            return nodeLocalName;
        }

    }




}
