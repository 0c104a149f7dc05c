/*
 * Builds a tax-filing XML document in the ELSTER namespace from a TmXmlTaxData object and the
 * user's OptionenAlle settings, and reads or writes such documents as encrypted files through
 * AesCrypt. GetTmXmlTaxDataElster creates the Elster root, then fills a TransferHeader and a
 * DatenTeil. The DatenTeil step writes a NutzdatenHeader and then the Nutzdaten, which hold the
 * data supplier, the Berater, Mandant and Unternehmer blocks, and one filing block chosen by the
 * Anmeldungstyp. The helpers share no fields; they pass the one XmlDocument and the current parent
 * node down by ref. Child elements appear in the order the calls append them, so reordering calls
 * reorders the output.
 */
using System;
using System.Text;
using System.Xml;
using Torderel.Irw.Kernel;
using System.Globalization;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using System.Security.Cryptography;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using System.Xml.XPath;
using Torderel.PDFIntegration.PDFPrintmanager;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// The Service attribute is given ITmXmlTaxDataService, the same interface the class implements
    /// below.
    /// </summary>
    [Torderel.Framework.PlugInModel.Service(typeof(ITmXmlTaxDataService))]
    public sealed class TmTaxDataService : Torderel.Irw.Kernel.ServiceBase, ITmXmlTaxDataService
    {
        #region ITmXmlTaxDataService Members

        /// <summary>
        /// Loads a document from filename through AesCrypt.ReadDomFromFile; context is passed in
        /// but not read here.
        /// </summary>
        public IXPathNavigable GetTmXmlTaxDataTorderel(Kernel.Context context,
                                  string filename)
        {
            XmlDocument domRet = new XmlDocument();
            AesCrypt objAesCrypt = new AesCrypt();
            // The "as" cast yields null when ReadDomFromFile returns something other than an
            // XmlDocument, and the caller then receives null rather than an exception.
            domRet = objAesCrypt.ReadDomFromFile(filename) as XmlDocument;
            return domRet;
        }

        /// <summary>
        /// Counterpart of GetTmXmlTaxDataTorderel: the document and target path are handed
        /// unchanged to AesCrypt.WriteDom2File.
        /// </summary>
        public void WriteTmXmlTaxDataTorderel(Kernel.Context context,
                                string filename,
                                IXPathNavigable pIXMLDOMDocument2)
        {
            AesCrypt objAesCrypt = new AesCrypt();
            objAesCrypt.WriteDom2File(filename, pIXMLDOMDocument2);
        }

        /// <summary>
        /// Returns a new document whose root Elster element holds a TransferHeader followed by a
        /// DatenTeil; both helpers receive the same document and root by ref.
        /// </summary>
        public IXPathNavigable GetTmXmlTaxDataElster(TmXmlTaxData tmXmlTaxData,
          OptionenAlle optionenAlle)
        {
            #region "Dom-Knoten erzeugen"
            //BEGIN: Dom-Knoten erzeugen
            //Aufruf createNode mit Parameter: (nodeType, name, namespaceURI)
            //nodeType= enum XMLDOM_NODE_TYPE, name: Name des neu zu erstellenden Nodes (XMLELEMENT), NamespaceURI= XML-Fragment - ENDEFORMAT -->
            XmlDocument retDocument = new XmlDocument();
            // Every element in this file is created with this same namespace URI, so when
            // serialized the children inherit the root's default namespace and carry no prefixes
            // or extra xmlns declarations.
            XmlNode pElster = retDocument.CreateNode(XmlNodeType.Element, "Elster", "http://www.elster.de/2002/XMLSchema");
            retDocument.AppendChild(pElster);
            #endregion

            #region "Elster-Format-TORDEREL-Transfer-Header"
            // The header must be appended before the data part because the header is expected to
            // precede DatenTeil under the root.
            createElsterFormatTorderelTransferHeader(ref retDocument, ref pElster, tmXmlTaxData, optionenAlle);
            #endregion

            #region "Elster-Format-TORDEREL-DatenTeil"
            // Appends DatenTeil after the TransferHeader, completing the two children of the root.
            createElsterFormatTorderelDatenTeil(ref retDocument, ref pElster, tmXmlTaxData, optionenAlle);
            #endregion
            //END: Dom-Knoten erzeugen
            return retDocument;
        }
        #region Elster-Format-TORDEREL-Transfer-Header
        /// <summary>
        /// Writes the TransferHeader: a version attribute, fixed procedure values, a DatenArt that
        /// depends on the filing type, the transmission mode, the test flag, and a Datei block with
        /// fixed entries.
        /// </summary>
        private void createElsterFormatTorderelTransferHeader(ref XmlDocument retDocument,
                                      ref XmlNode pNodeParent,
                                      TmXmlTaxData tmXmlTaxData,
                                      OptionenAlle optionenAlle)
        {
            XmlNode pNodeTransferHeader = null;
            XmlNode pNodeDatei;
            pNodeTransferHeader = retDocument.CreateNode(XmlNodeType.Element, "TransferHeader", "http://www.elster.de/2002/XMLSchema");
            pNodeParent.AppendChild(pNodeTransferHeader);

            //version=8
            XmlNode newAttr = null;
            // SetNamedItem replaces any existing attribute with the same name, so calling this
            // twice would still leave one version attribute.
            XmlAttributeCollection myAttrs = pNodeTransferHeader.Attributes;
            newAttr = retDocument.CreateAttribute("version");
            newAttr.Value = "8";
            myAttrs.SetNamedItem(newAttr);

            appendSubNode(ref retDocument, ref pNodeTransferHeader, "Verfahren", "ElsterAnmeldung");
            // The three sales-tax types share DatenArt UStVA and wage tax gets LStA; any other
            // Anmeldungstyp value writes no DatenArt element at all.
            switch (tmXmlTaxData.XmlDocumentTorderelAnmeldungstyp)
            {
                case TmXmlTaxData.Anmeldungstyp.TM_USTVA:
                case TmXmlTaxData.Anmeldungstyp.TM_UST111:
                case TmXmlTaxData.Anmeldungstyp.TM_DAUERFRISTVERLAENGERUNG:
                    appendSubNode(ref retDocument, ref pNodeTransferHeader, "DatenArt", "UStVA");
                    break;
                case TmXmlTaxData.Anmeldungstyp.TM_LOHNSTEUER:
                    appendSubNode(ref retDocument, ref pNodeTransferHeader, "DatenArt", "LStA");
                    break;
            }
            // Only the option value 2 selects send-Auth; every other value, including 0 or unset,
            // falls through to send-NoSig.
            if (optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu == 2)
            {
                appendSubNode(ref retDocument, ref pNodeTransferHeader, "Vorgang", "send-Auth");
            }
            else
            {
                appendSubNode(ref retDocument, ref pNodeTransferHeader, "Vorgang", "send-NoSig");
            }
            // StrTestmerker goes through appendSubNode, whose encoding step calls GetBytes on it,
            // so a null value throws there.
            appendSubNode(ref retDocument, ref pNodeTransferHeader, "Testmerker", optionenAlle.OptionenVerfahren.StrTestmerker);
            //HerstellerID
            appendSubNode(ref retDocument, ref pNodeTransferHeader, "HerstellerID", "00000");
            appendSubNode(ref retDocument, ref pNodeTransferHeader, "DatenLieferant", "Telemodul DUE Rechnungswesen Pro");
            //'' Datei-Knoten hinzufügen
            pNodeDatei = retDocument.CreateNode(XmlNodeType.Element, "Datei", "http://www.elster.de/2002/XMLSchema");
            pNodeTransferHeader.AppendChild(pNodeDatei);
            appendSubNode(ref retDocument, ref pNodeDatei, "Verschluesselung", "PKCS#7v1.5");
            appendSubNode(ref retDocument, ref pNodeDatei, "Kompression", "GZIP");
            // DatenGroesse is written as the fixed text "1", not computed from the document.
            appendSubNode(ref retDocument, ref pNodeDatei, "DatenGroesse", "1");
            // TransportSchluessel and Erstellung use the three-argument overload, which always
            // adds an element with no text.
            appendSubNode(ref retDocument, ref pNodeDatei, "TransportSchluessel");
            appendSubNode(ref retDocument, ref pNodeDatei, "Erstellung");
            appendSubNode(ref retDocument, ref pNodeTransferHeader, "VersionClient", "1.0A");
        }

        /// <summary>
        /// Creates a namespaced element named nodename whose text is value passed through
        /// ISO-8859-15, then appends it to pNodeParent; with a null parent it does nothing, which
        /// the Berater and Unternehmer builders rely on for their dry runs.
        /// </summary>
        private void appendSubNode(ref XmlDocument retDocument,
                                  ref XmlNode pNodeParent,
                                  string nodename,
                                  string value)
        {
            // The null check is what lets SetBeraterData and SetUnternehmerData run once with a
            // null parent purely to learn whether any field is filled.
            if (pNodeParent != null)
            {
                //Aufruf createNode mit Parameter: (nodeType, name, namespaceURI)
                //nodeType = enum XMLDOM_NODE_TYPE, name: Name des neu zu erstellenden Nodes (XMLELEMENT) - ENDEFORMAT -->                
                XmlNode pNodeChild2 = retDocument.CreateNode(XmlNodeType.Element, nodename, "http://www.elster.de/2002/XMLSchema");
                //encoding ISO-8859-15  einhalten - kein cp-850
                object encoding_iso88591 = System.Text.Encoding.GetEncoding("iso-8859-15");
                // The value is first encoded with the system default code page, converted to
                // ISO-8859-15 and decoded again; letters present in both, such as umlauts, come
                // back unchanged, while characters either encoding lacks come back replaced or
                // approximated by the encodings' fallbacks.
                object encoding_original = System.Text.Encoding.Default;
                Byte[] byteArray = ((System.Text.Encoding)encoding_original).GetBytes(value);
                byteArray = System.Text.Encoding.Convert(((System.Text.Encoding)encoding_original), ((System.Text.Encoding)encoding_iso88591), byteArray);
                // The char buffer is sized with GetCharCount over the converted bytes, so GetChars
                // fills it exactly and the new string has no padding.
                char[] tempChar = new char[((System.Text.Encoding)encoding_iso88591).GetCharCount(byteArray, 0, byteArray.Length)];
                ((System.Text.Encoding)encoding_iso88591).GetChars(byteArray, 0, byteArray.Length, tempChar, 0);
                string tempString = new String(tempChar);
                // InnerText escapes markup characters, so a value containing < or & becomes text,
                // not child nodes.
                pNodeChild2.InnerText = tempString;
                pNodeParent.AppendChild(pNodeChild2);
            }
        }

        /// <summary>
        /// This overload has no null check, so the parent passed here must already exist; it is
        /// used only for the Datei placeholders.
        /// </summary>
        private void appendSubNode(ref XmlDocument retDocument,
                                  ref XmlNode pNodeParent,
                                  string nodename)
        {
            //BEGIN: Zahlenwertknoten ohne Inhalt anhängen
            //Muss optional sein, da immer wenn leere Element angezeigt werden raus fällt und die Prüfsumme nicht zu den Daten passt.
            //Daher wird der Knoten immer ohne Inhalt eingefügt.
            XmlNode pNodeChild2 = retDocument.CreateNode(XmlNodeType.Element, nodename, "http://www.elster.de/2002/XMLSchema");
            // The element is appended even though it has no content, so it is always present in
            // the output.
            pNodeParent.AppendChild(pNodeChild2);
            //ENDE: Zahlenwertknoten ohne Inhalt anhängen
        }
        #endregion
        #region Elster-Format-TORDEREL-DatenTeil
        /// <summary>
        /// Builds DatenTeil &gt; Nutzdatenblock &gt; NutzdatenHeader and Nutzdaten, with the header
        /// filled before Nutzdaten is even created, fixing their order inside the block.
        /// </summary>
        private void createElsterFormatTorderelDatenTeil(ref XmlDocument retDocument,
                                       ref XmlNode pElster,
                                       TmXmlTaxData tmXmlTaxData,
                                       OptionenAlle optionenAlle)
        {
            XmlNode pNodeDatenTeil = null;
            XmlNode pNodeNutzdatenblock;
            XmlNode pNodeNutzdatenHeader;
            XmlNode pNodeNutzdaten;
            pNodeDatenTeil = retDocument.CreateNode(XmlNodeType.Element, "DatenTeil", "http://www.elster.de/2002/XMLSchema");
            pElster.AppendChild(pNodeDatenTeil);

            pNodeNutzdatenblock = retDocument.CreateNode(XmlNodeType.Element, "Nutzdatenblock", "http://www.elster.de/2002/XMLSchema");
            pNodeDatenTeil.AppendChild(pNodeNutzdatenblock);

            pNodeNutzdatenHeader = retDocument.CreateNode(XmlNodeType.Element, "NutzdatenHeader", "http://www.elster.de/2002/XMLSchema");
            pNodeNutzdatenblock.AppendChild(pNodeNutzdatenHeader);

            //Root-Knoten-Attribut Version anpassen
            XmlNode newAttr = null;
            // NutzdatenHeader receives a fixed version of "10", separate from the TransferHeader
            // version "8".
            XmlAttributeCollection myAttrs = pNodeNutzdatenHeader.Attributes;
            newAttr = retDocument.CreateAttribute("version");
            newAttr.Value = "10";
            myAttrs.SetNamedItem(newAttr);

            // The header content is written before Nutzdaten is appended so it stays the first
            // child of Nutzdatenblock.
            createElsterFormatTorderelNutzdatenHeader(ref retDocument, ref pNodeNutzdatenHeader, tmXmlTaxData);

            pNodeNutzdaten = retDocument.CreateNode(XmlNodeType.Element, "Nutzdaten", "http://www.elster.de/2002/XMLSchema");
            pNodeNutzdatenblock.AppendChild(pNodeNutzdaten);

            // All filing content, from the data supplier down to the Kz values, is written beneath
            // this Nutzdaten node.
            createElsterFormatTorderelNutzdaten(ref retDocument, ref pNodeNutzdaten, tmXmlTaxData, optionenAlle);
        }

        /// <summary>
        /// Fills NutzdatenHeader with the ticket, the receiving office, the producer block and a
        /// data-supplier name, in that order.
        /// </summary>
        private void createElsterFormatTorderelNutzdatenHeader(ref XmlDocument retDocument,
                                             ref XmlNode pNutzdatenHeader,
                                             TmXmlTaxData tmXmlTaxData)
        {
            XmlNode pNodeEmpfaenger = null;
            XmlNode pNodeHersteller;
            // The ticket value is the Steuernummer returned by GetSteuernummer, the same value
            // later written into the filing block.
            appendSubNode(ref retDocument, ref pNutzdatenHeader, "NutzdatenTicket", tmXmlTaxData.GetSteuernummer());
            pNodeEmpfaenger = retDocument.CreateNode(XmlNodeType.Element, "Empfaenger", "http://www.elster.de/2002/XMLSchema");
            pNutzdatenHeader.AppendChild(pNodeEmpfaenger);

            XmlNode newAttr = null;
            XmlAttributeCollection myAttrs = pNodeEmpfaenger.Attributes;
            // Empfaenger carries the attribute id="F"; its text is the FINANZAMTSNUMMER value from
            // GetTorderelEORData.
            newAttr = retDocument.CreateAttribute("id");
            newAttr.Value = "F";
            myAttrs.SetNamedItem(newAttr);
            // InnerText is set directly here, so this value skips the ISO-8859-15 round trip that
            // appendSubNode applies.
            pNodeEmpfaenger.InnerText = tmXmlTaxData.GetTorderelEORData("FINANZAMTSNUMMER");

            pNodeHersteller = retDocument.CreateNode(XmlNodeType.Element, "Hersteller", "http://www.elster.de/2002/XMLSchema");
            // Hersteller is a container, so it is created directly and then filled by the next two
            // appendSubNode calls.
            pNutzdatenHeader.AppendChild(pNodeHersteller);

            appendSubNode(ref retDocument, ref pNodeHersteller, "ProduktName", "Telemodul DUE Rechnungswesen Pro");
            appendSubNode(ref retDocument, ref pNodeHersteller, "ProduktVersion", "1.0A");
            // DatenLieferant is appended to the header itself, after Hersteller, not inside it.
            appendSubNode(ref retDocument, ref pNutzdatenHeader, "DatenLieferant", "TORDEREL e.G.");

        }

        /// <summary>
        /// Writes Anmeldungssteuern with art and version attributes, then DatenLieferant,
        /// Erstellungsdatum and Steuerfall; Steuerfall gets an optional Berater, an always-present
        /// Mandant, an optional Unternehmer and the filing block for the Anmeldungstyp.
        /// </summary>
        private void createElsterFormatTorderelNutzdaten(ref XmlDocument retDocument,
                                         ref XmlNode pNutzdaten,
                                         TmXmlTaxData tmXmlTaxData,
                                         OptionenAlle optionenAlle)
        {
            // "01" is the default suffix of the version attribute; only the sales-tax branch below
            // can change it.
            string tempValue = "01";
            XmlNode pNodeAnmeldungssteuern;
            XmlNode pNodeDatenLieferant;
            XmlNode pNodeErstellungsdatum;
            XmlNode pNodestNummer;
            XmlNode pBeraterData = null;
            XmlNode pUnternehmerData = null;

            pNodeAnmeldungssteuern = retDocument.CreateNode(XmlNodeType.Element, "Anmeldungssteuern", "http://www.elster.de/2002/XMLSchema");
            pNutzdaten.AppendChild(pNodeAnmeldungssteuern);

            XmlNode newAttr = null;
            XmlNode newAttr2 = null;
            //Automatische Erstellung zuerst hinzufügen und damit die richtige Reihenfolge aller
            XmlAttributeCollection myAttrs = pNodeAnmeldungssteuern.Attributes;
            newAttr = retDocument.CreateAttribute("art");
            newAttr2 = retDocument.CreateAttribute("version");
            switch (tmXmlTaxData.XmlDocumentTorderelAnmeldungstyp)
            {
                case TmXmlTaxData.Anmeldungstyp.TM_USTVA:
                    newAttr.InnerText = "UStVA";
                    // JAHR is compared as text, so only the exact two-character string "11" enters
                    // this branch.
                    if (tmXmlTaxData.GetTorderelEORData("JAHR") == "11")
                    {
                        // int.Parse throws on an empty or non-numeric ZEITRAUM, so this branch
                        // needs a valid number.
                        int intZeitraum = int.Parse(tmXmlTaxData.GetTorderelEORData("ZEITRAUM"), CultureInfo.CurrentCulture);

                        // Periods 7 to 12 and the codes 43 and 44 switch the suffix to "02"; any
                        // other period keeps "01". With JAHR "11", ZEITRAUM 9 gives "02" and
                        // ZEITRAUM 3 keeps "01".
                        switch (intZeitraum)
                        {
                            case 7:
                                tempValue = "02";
                                break;
                            case 8:
                                tempValue = "02";
                                break;
                            case 9:
                                tempValue = "02";
                                break;
                            case 10:
                                tempValue = "02";
                                break;
                            case 11:
                                tempValue = "02";
                                break;
                            case 12:
                                tempValue = "02";
                                break;
                            case 43:
                                tempValue = "02";
                                break;
                            case 44:
                                tempValue = "02";
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case TmXmlTaxData.Anmeldungstyp.TM_UST111:
                    newAttr.InnerText = "UStVA";
                    break;
                case TmXmlTaxData.Anmeldungstyp.TM_DAUERFRISTVERLAENGERUNG:
                    newAttr.InnerText = "UStVA";
                    break;
                case TmXmlTaxData.Anmeldungstyp.TM_LOHNSTEUER:
                    newAttr.InnerText = "LStA";
                    break;
            }
            // The art attribute is added even when the type matched no case above; it then has
            // empty text.
            myAttrs.SetNamedItem(newAttr);

            // The version is "20" + JAHR + suffix; JAHR "11" with ZEITRAUM 8 gives "201102", while
            // JAHR "14" gives "201401" for every type.
            string tempVersion = string.Empty;
            newAttr2.InnerText = "UStVA";
            tempVersion += "20";
            tempVersion += tmXmlTaxData.GetTorderelEORData("JAHR");
            tempVersion += tempValue;
            newAttr2.InnerText = tempVersion;
            myAttrs.SetNamedItem(newAttr2);

            pNodeDatenLieferant = retDocument.CreateNode(XmlNodeType.Element, "DatenLieferant", "http://www.elster.de/2002/XMLSchema");
            pNodeAnmeldungssteuern.AppendChild(pNodeDatenLieferant);

            XmlNode Absender = null;
            // IsNewFormat decides where the data-supplier fields come from: the option settings
            // and parameter getters when true, or the ABSENDER element of the source document when
            // false.
            bool IsNewFormat = tmXmlTaxData.IsNewFormat();

            //TORDEREL XML-Format wird bei allen Anmeldungen aus Relevanzgründen genutzt - im ELSTER-Format werden diese Abschnitte entfernt
            //BEGIN: Felder aus Absender
            if ((tmXmlTaxData.XmlDocumentTorderelAnmeldungstyp == TmXmlTaxData.Anmeldungstyp.TM_DAUERFRISTVERLAENGERUNG)
              || (tmXmlTaxData.XmlDocumentTorderelAnmeldungstyp == TmXmlTaxData.Anmeldungstyp.TM_UST111)
              || (tmXmlTaxData.XmlDocumentTorderelAnmeldungstyp == TmXmlTaxData.Anmeldungstyp.TM_USTVA)
              || (tmXmlTaxData.XmlDocumentTorderelAnmeldungstyp == TmXmlTaxData.Anmeldungstyp.TM_LOHNSTEUER))
            {
                // The XPath matches an ABSENDER element at any depth by local name, ignoring its
                // namespace; it returns the first match or null.
                Absender = tmXmlTaxData.XmlDocumentTorderel.SelectSingleNode("//*[local-name() = 'ABSENDER']");
            }

            #region "Name"
            string tempName = string.Empty;
            // In the new format the three radio buttons are checked in order: manually entered
            // data, then adviser data, then client data; with none selected the name stays empty.
            if (IsNewFormat == true)
            {
                if (optionenAlle.OptionenUebermittler.RadioButtonDatenEinsteuern)
                {
                    if (!string.IsNullOrEmpty(optionenAlle.OptionenUebermittler.StrName))
                    {
                        tempName += optionenAlle.OptionenUebermittler.StrName.Trim();
                    }
                    //Nicht aus TORDEREL-Absenderfield
                }
                else if (optionenAlle.OptionenUebermittler.RadioButtonBeraterAusRWProgramm)
                {
                    tempName += tmXmlTaxData.GetBeraterParam("Name").Trim();
                }
                else if (optionenAlle.OptionenUebermittler.RadioButtonMandantAusRWProgramm)
                {
                    // For the client source an empty Name falls back to the Bezeichnung parameter.
                    tempName += tmXmlTaxData.GetUnternehmerParam("Name").Trim();
                    if (string.IsNullOrEmpty(tempName))
                    {
                        tempName += tmXmlTaxData.GetUnternehmerParam("Bezeichnung").Trim();
                    }
                }
            }
            else
            {
                if (string.IsNullOrEmpty(tempName))
                {
                    // The old format needs Absender and a NAME child to exist; a missing one makes
                    // this line throw a NullReferenceException.
                    tempName = Absender.SelectSingleNode("NAME").InnerText.Trim();
                }
            }
            // Name is capped at 45 characters; Truncate trims again after cutting, so the result
            // can be shorter.
            tempName = Truncate(tempName, 45);
            appendSubNode(ref retDocument, ref pNodeDatenLieferant, "Name", tempName);
            #endregion

            #region "Strasse"
            string tempStrasse = string.Empty;
            if (IsNewFormat == true)
            {
                if (optionenAlle.OptionenUebermittler.RadioButtonDatenEinsteuern)
                {
                    if (!string.IsNullOrEmpty(optionenAlle.OptionenUebermittler.StrStrasse))
                    {
                        tempStrasse += optionenAlle.OptionenUebermittler.StrStrasse.Trim();
                    }
                    //Nicht aus TORDEREL-Absenderfield
                }
                else if (optionenAlle.OptionenUebermittler.RadioButtonBeraterAusRWProgramm)
                {
                    tempStrasse += tmXmlTaxData.GetBeraterParam("Str").Trim();
                }
                else if (optionenAlle.OptionenUebermittler.RadioButtonMandantAusRWProgramm)
                {
                    tempStrasse += tmXmlTaxData.GetUnternehmerParam("Str").Trim();
                }
            }
            else
            {                
                //'' Vom Absender ELSTER-Format (hier nur als Absender im Felder Stearfall/Mandant)
                if (string.IsNullOrEmpty(tempStrasse))
                {
                    tempStrasse = Absender.SelectSingleNode("STRASSE").InnerText.Trim();
                }
            }
            // Street is capped at 30 characters in the data-supplier block, while the Berater and
            // Unternehmer blocks allow 33.
            tempStrasse = Truncate(tempStrasse, 30);
            appendSubNode(ref retDocument, ref pNodeDatenLieferant, "Strasse", tempStrasse);
            #endregion

            #region "PLZ"
            string tempPLZ = string.Empty;
            string tempOrt = string.Empty;
            bool plzFromOrt = false;
            if (IsNewFormat == true)
            {
                if (optionenAlle.OptionenUebermittler.RadioButtonDatenEinsteuern)
                {
                    if (!string.IsNullOrEmpty(optionenAlle.OptionenUebermittler.StrPostleitzahl))
                    {
                        tempPLZ += optionenAlle.OptionenUebermittler.StrPostleitzahl.Trim();
                    }
                    //' Nicht aus TORDEREL-Absenderfield
                }
                else if (optionenAlle.OptionenUebermittler.RadioButtonBeraterAusRWProgramm)
                {
                    // For the adviser source an empty PLZ is derived from the leading number of
                    // the Ort value, and plzFromOrt records this so the Ort step later strips that
                    // number.
                    tempPLZ += tmXmlTaxData.GetBeraterParam("PLZ").Trim();
                    if (string.IsNullOrEmpty(tempPLZ))
                    {
                        //'' Aus Ort-Wert holen
                        tempOrt = tmXmlTaxData.GetBeraterParam("Ort").Trim();
                        tempPLZ = GetPlzFromBeraterOrt(tempOrt);
                        plzFromOrt = true;
                    }
                    string tempLand = string.Empty;
                    tempLand += tmXmlTaxData.GetBeraterParam("Land").Trim();
                    // A Land other than "Deutschland" that is not empty replaces the PLZ with
                    // AuslandsPLZ, which is read through GetUnternehmerParam in both branches.
                    if ((tempLand != "Deutschland") && (tempLand != ""))
                    {
                        tempPLZ = tmXmlTaxData.GetUnternehmerParam("AuslandsPLZ").Trim();
                    }
                }
                else if (optionenAlle.OptionenUebermittler.RadioButtonMandantAusRWProgramm)
                {
                    tempPLZ += tmXmlTaxData.GetUnternehmerParam("PLZ").Trim();
                    string tempLand = string.Empty;
                    tempLand += tmXmlTaxData.GetUnternehmerParam("Land").Trim();
                    if ((tempLand != "Deutschland") && (tempLand != ""))
                    {
                        tempPLZ = tmXmlTaxData.GetUnternehmerParam("AuslandsPLZ").Trim();
                    }
                }
            }
            else
            {
                //' Vom Absender
                if (string.IsNullOrEmpty(tempPLZ))
                {
                    //'' Vom Absender ELSTER-Format (hier nur in Absender im Felder Stearfall/Mandant, muss aber auch kommen, wenn TORDEREL-Format noch nicht raus ist)
                    tempPLZ = Absender.SelectSingleNode("PLZ").InnerText.Trim();
                }
            }
            // tempOrt is reset because the PLZ step may have filled it; Ort is read again from its
            // source below.
            tempOrt = string.Empty;
            if (IsNewFormat == true)
            {
                if (optionenAlle.OptionenUebermittler.RadioButtonDatenEinsteuern)
                {
                    if (!string.IsNullOrEmpty(optionenAlle.OptionenUebermittler.StrOrt))
                    {
                        tempOrt += optionenAlle.OptionenUebermittler.StrOrt.Trim();
                    }
                    //Nicht aus TORDEREL-Absenderfield
                }
                else if (optionenAlle.OptionenUebermittler.RadioButtonBeraterAusRWProgramm)
                {
                    tempOrt += tmXmlTaxData.GetBeraterParam("Ort").Trim();
                    // When the PLZ was taken from Ort, the leading number is removed from Ort:
                    // "12345 Nordstadt" gives PLZ "12345" and Ort "Nordstadt".
                    if (plzFromOrt == true)
                    {
                        tempOrt = tmXmlTaxData.GetBeraterParam("Ort").Trim();
                        tempOrt = GetOrtFromBeraterOrt(tempOrt);
                    }
                }
                else if (optionenAlle.OptionenUebermittler.RadioButtonMandantAusRWProgramm)
                {
                    tempOrt += tmXmlTaxData.GetUnternehmerParam("Ort").Trim();
                }
            }
            else
            {
                //' Vom Absender
                if (string.IsNullOrEmpty(tempOrt))
                {
                    //'' Vom Absender ELSTER-Format (hier nur in Absender im Felder Stearfall/Mandant, muss aber auch kommen, wenn TORDEREL-Format noch nicht raus ist)
                    tempOrt = Absender.SelectSingleNode("ORT").InnerText.Trim();
                }
            }
            // PLZ is capped at 12 characters here, while the Ort below is capped at 30.
            tempPLZ = Truncate(tempPLZ, 12);
            appendSubNode(ref retDocument, ref pNodeDatenLieferant, "PLZ", tempPLZ);
            tempOrt = Truncate(tempOrt, 30);            
            appendSubNode(ref retDocument, ref pNodeDatenLieferant, "Ort", tempOrt);
            #endregion

            //' Telefonnummer Vom Datenlieferer
            if (optionenAlle.OptionenUebermittler.CheckBoxNummerUnterdruecken == false)
            {
                string tempTelefon = string.Empty;
                if (IsNewFormat == true)
                {
                    if (optionenAlle.OptionenUebermittler.RadioButtonDatenEinsteuern)
                    {
                        if (!string.IsNullOrEmpty(optionenAlle.OptionenUebermittler.StrTelefonNummer))
                        {
                            tempTelefon += optionenAlle.OptionenUebermittler.StrTelefonNummer.Trim();
                        }
                        //Nicht aus TORDEREL-Absenderfield
                    }
                    else if (optionenAlle.OptionenUebermittler.RadioButtonBeraterAusRWProgramm)
                    {
                        tempTelefon += tmXmlTaxData.GetBeraterParam("Telefon").Trim();
                    }
                    else if (optionenAlle.OptionenUebermittler.RadioButtonMandantAusRWProgramm)
                    {
                        tempTelefon += tmXmlTaxData.GetUnternehmerParam("Telefon").Trim();
                    }
                    // The telephone is capped at 20 characters and added only when something
                    // remains, so no empty Telefon element is written.
                    tempTelefon = Truncate(tempTelefon, 20);
                    if (!string.IsNullOrEmpty(tempTelefon))
                    {
                        appendSubNode(ref retDocument, ref pNodeDatenLieferant, "Telefon", tempTelefon);
                    }
                }
                else
                {
                    //' Vom Absender
                    if (Absender.SelectSingleNode("TEL_DATENLIEFERER") != null)
                    {
                        if (Absender.SelectSingleNode("TEL_DATENLIEFERER").InnerText.Length > 0
                          && string.IsNullOrEmpty(tempTelefon))  //Vorsicht beim Altformat wird sonst das neue überschrieben, welches wohl ohne Absender wäre
                        {
                            //'' Vom Absender ELSTER-Format (hier nur in Absender im Felder Stearfall/Mandant, muss aber auch kommen, wenn TORDEREL-Format noch nicht raus ist)
                            tempTelefon = Absender.SelectSingleNode("TEL_DATENLIEFERER").InnerText.Trim();
                        }
                    }
                    tempTelefon = Truncate(tempTelefon, 20);
                    if (!string.IsNullOrEmpty(tempTelefon))
                    {
                        appendSubNode(ref retDocument, ref pNodeDatenLieferant, "Telefon", tempTelefon);
                    }
                }
            }
            //'' EMail Vom Datenlieferer
            if (optionenAlle.OptionenUebermittler.CheckBoxEmailUnterdruecken == false)
            {
                string tempEmailAdresse = string.Empty;
                if (IsNewFormat == true)
                {
                    if (optionenAlle.OptionenUebermittler.RadioButtonDatenEinsteuern)
                    {
                        if (!string.IsNullOrEmpty(optionenAlle.OptionenUebermittler.StrEmailAdresse))
                        {
                            tempEmailAdresse += optionenAlle.OptionenUebermittler.StrEmailAdresse.Trim();
                        }
                        //Nicht aus TORDEREL-Absenderfield
                    }
                    else if (optionenAlle.OptionenUebermittler.RadioButtonBeraterAusRWProgramm)
                    {
                        tempEmailAdresse += tmXmlTaxData.GetBeraterParam("Email").Trim();
                    }
                    else if (optionenAlle.OptionenUebermittler.RadioButtonMandantAusRWProgramm)
                    {
                        tempEmailAdresse += tmXmlTaxData.GetUnternehmerParam("Email").Trim();
                    }
                    // The email is capped at 70 characters and written only when not empty.
                    tempEmailAdresse = Truncate(tempEmailAdresse, 70);
                    if (!string.IsNullOrEmpty(tempEmailAdresse))
                    {
                        appendSubNode(ref retDocument, ref pNodeDatenLieferant, "Email", tempEmailAdresse);
                    }
                }
                else
                {
                    // As with the telephone, a missing or empty EMAIL_DATENLIEFERER simply leaves
                    // out the Email element.
                    if (Absender.SelectSingleNode("EMAIL_DATENLIEFERER") != null)
                    {
                        if (Absender.SelectSingleNode("EMAIL_DATENLIEFERER").InnerText.Length > 0
                          && string.IsNullOrEmpty(tempEmailAdresse))
                        {
                            //'' Vom Absender ELSTER-Format (hier nur in Absender im Felder Stearfall/Mandant, muss aber auch kommen, wenn TORDEREL-Format noch nicht raus ist)
                            tempEmailAdresse = Absender.SelectSingleNode("EMAIL_DATENLIEFERER").InnerText.Trim();
                        }
                    }
                    tempEmailAdresse = Truncate(tempEmailAdresse, 70);
                    if (!string.IsNullOrEmpty(tempEmailAdresse))
                    {
                        appendSubNode(ref retDocument, ref pNodeDatenLieferant, "Email", tempEmailAdresse);
                    }
                }
            }            
            pNodeErstellungsdatum = retDocument.CreateNode(XmlNodeType.Element, "Erstellungsdatum", "http://www.elster.de/2002/XMLSchema");
            pNodeAnmeldungssteuern.AppendChild(pNodeErstellungsdatum);
            //' SellerData.Datum_Erstellung: Datum aus TORDEREL
            string tempDatum = tmXmlTaxData.GetTorderelEORData("DATUM_ERSTELLUNG");
            tempDatum = tempDatum.Replace("-", "");
            pNodeErstellungsdatum.InnerText = tempDatum;
            // Steuerfall is appended before its children are known; Berater, Mandant, Unternehmer
            // and the filing block go inside it in that order.
            pNodestNummer = retDocument.CreateNode(XmlNodeType.Element, "Steuerfall", "http://www.elster.de/2002/XMLSchema");
            pNodeAnmeldungssteuern.AppendChild(pNodestNummer);

            //BEGIN: Berater/Mandant
            bool blnStbnrAllowed = SetBeraterData(ref retDocument, ref pBeraterData, tmXmlTaxData, optionenAlle);

            if (blnStbnrAllowed == true)
            {
                // Only after the dry run succeeds is the real Berater node created and the same
                // data written into it by a second call.
                pBeraterData = retDocument.CreateNode(XmlNodeType.Element, "Berater", "http://www.elster.de/2002/XMLSchema");
                pNodestNummer.AppendChild(pBeraterData);
                SetBeraterData(ref retDocument, ref pBeraterData, tmXmlTaxData, optionenAlle);
            }

            // Mandant is always created, even when every client field is empty.
            XmlNode pMandantData;
            pMandantData = retDocument.CreateNode(XmlNodeType.Element, "Mandant", "http://www.elster.de/2002/XMLSchema");
            pNodestNummer.AppendChild(pMandantData);

            SetMandantData(ref retDocument, ref pMandantData, tmXmlTaxData, optionenAlle);

            // The same two-pass pattern as for Berater: a dry run with null, then a real
            // Unternehmer node only if some field has a value.
            bool blnUnternehmerCanAllowed = SetUnternehmerData(ref retDocument, ref pUnternehmerData, tmXmlTaxData, optionenAlle);

            if (blnUnternehmerCanAllowed == true)
            {
                pUnternehmerData = retDocument.CreateNode(XmlNodeType.Element, "Unternehmer", "http://www.elster.de/2002/XMLSchema");
                pNodestNummer.AppendChild(pUnternehmerData);
                SetUnternehmerData(ref retDocument, ref pUnternehmerData, tmXmlTaxData, optionenAlle);
            }
            // Exactly one filing block is appended, chosen by the type; another enum value leaves
            // Steuerfall with the party data only.
            switch (tmXmlTaxData.XmlDocumentTorderelAnmeldungstyp)
            {
                case TmXmlTaxData.Anmeldungstyp.TM_DAUERFRISTVERLAENGERUNG:
                    createElsterFormatTorderelSteuerfallDauerfristverlaengerung(ref retDocument, ref pNodestNummer, tmXmlTaxData, optionenAlle);
                    break;
                case TmXmlTaxData.Anmeldungstyp.TM_UST111:
                    createElsterFormatTorderelSteuerfallUmsatzsteuersondervorauszahlung(ref retDocument, ref pNodestNummer, tmXmlTaxData, optionenAlle);
                    break;
                case TmXmlTaxData.Anmeldungstyp.TM_USTVA:
                    createElsterFormatTorderelSteuerfallUmsatzsteuervoranmeldung(ref retDocument, ref pNodestNummer, tmXmlTaxData, optionenAlle);
                    break;
                case TmXmlTaxData.Anmeldungstyp.TM_LOHNSTEUER:
                    createElsterFormatTorderelSteuerfallLohnsteueranmeldung(ref retDocument, ref pNodestNummer, tmXmlTaxData, optionenAlle);
                    break;
            }
        }

        /// <summary>
        /// Schneidet einen String anhand einer maximalen länge ab, sofern der string kleiner oder gleich so lange ist wird der string nur davor und dahinter getrimmt
        /// </summary>
        /// <param name="s">Zu kürzender String</param>
        /// <param name="length">Maximale Länge von Zeichen (Trim nach der Länge selbst)</param>
        /// <returns></returns>
        private static string Truncate(string s, int length)
        {
            // Strings longer than length are cut to the first length characters and then trimmed:
            // "ABCDE  " with length 4 gives "ABCD", and "AB  CD" with length 3 gives "AB".
            if (!string.IsNullOrEmpty(s) && s.Length > length)
            {
                return s.Substring(0, length).Trim();
            }
            // Shorter strings are only trimmed, so "  ab " becomes "ab".
            if (!string.IsNullOrEmpty(s))
            {
                return s.Trim();
            }
            // Null and empty inputs are returned unchanged, so callers can pass either without a
            // check.
            return s;
        }

        /// <summary>
        /// Returns the first space-separated token of sOrt when it parses as a number greater than
        /// zero, else an empty string: "12345 Nordstadt" gives "12345", "00000 Nordstadt" gives ""
        /// and "Nordstadt" gives "".
        /// </summary>
        private static string GetPlzFromBeraterOrt(string sOrt)
        {
            string sPlz = string.Empty;
            string[] ortsSplit = sOrt.Split(new char[] {' '});
            if((ortsSplit.Length>=1) && (!string.IsNullOrEmpty(ortsSplit[0])))
            {
                int plzTest = 0;
                // Parsing uses NumberStyles.Number with the current culture, but the returned
                // value is the original token text, so "01234" stays "01234".
                bool isPlz = int.TryParse(ortsSplit[0], NumberStyles.Number, null, out plzTest);
                if (plzTest > 0)
                {
                    if (isPlz == true)
                    {
                        sPlz = ortsSplit[0];
                    }
                }
            }
            return sPlz;
        }
        /// <summary>
        /// Returns sOrt without a leading positive number: "12345 Nordstadt" gives "Nordstadt", a
        /// single non-numeric word is returned as is, a single number gives "", and several words
        /// with no leading number also give "".
        /// </summary>
        private static string GetOrtFromBeraterOrt(string sOrt)
        {
            string sOrtReturn = string.Empty;
            string[] ortsSplit = sOrt.Split(new char[] { ' ' });
            if ((ortsSplit.Length >= 2) && (!string.IsNullOrEmpty(ortsSplit[0])))
            {
                int plzTest = 0;
                bool isPlz = int.TryParse(ortsSplit[0], NumberStyles.Number, null, out plzTest);
                if (plzTest > 0)
                {
                    if (isPlz == true)
                    {
                        string allWithoutPlz = "";
                        foreach(string s in ortsSplit)
                        {
                            // Every token equal to the first one is skipped, so a repeat of that
                            // number later in the text is also dropped.
                            if (s != ortsSplit[0])
                            {
                                allWithoutPlz += s;
                                allWithoutPlz += " ";
                            }
                        }
                        // Each kept token is followed by a space, and the final TrimEnd removes
                        // the last one.
                        sOrtReturn = allWithoutPlz.TrimEnd(' ');
                    }
                }
            }
            else
            {
                if ((ortsSplit.Length == 1) && (!string.IsNullOrEmpty(ortsSplit[0])))
                {
                    int plzTest = 0;
                    bool isPlz = int.TryParse(ortsSplit[0], NumberStyles.Number, null, out plzTest);
                    // Both checks must hold, so a one-word value is kept only when it does not
                    // parse as a number at all.
                    if ((plzTest == 0) && (isPlz == false))
                    {
                        sOrtReturn = sOrt;
                    }
                }
            }

            return sOrtReturn;
        }

        /// <summary>
        /// Appends each non-empty client parameter, truncated to its field length, under
        /// pUnternehmerData and returns true if at least one was non-empty; called with a null
        /// parent, it only computes that flag.
        /// </summary>
        private bool SetUnternehmerData(ref XmlDocument retDocument,
                             ref XmlNode pUnternehmerData,
                             TmXmlTaxData tmXmlTaxData,
                             OptionenAlle optionenAlle)
        {
            bool blnRetValue = false;

            #region "UNTERNEHMER"
            string strBezeichnung = string.Empty;
            //Bezeichnung entspricht der Steuerberatergesellschaft bei Anmeldungen ab 2014, bis dahin spricht der Berater von der Kanzlei, wobei bei Einzelberatern der Sachbearbeiter in der Regel mit Kanzlei gleich gesetzt werden kann, es aber nicht muss.
            if ((tmXmlTaxData.GetJahr() == 2014) || (tmXmlTaxData.GetJahr() == 2015))
            {
                strBezeichnung += Truncate(tmXmlTaxData.GetUnternehmerParam("Bezeichnung").Trim(), 50);
            }
            else
            {
                strBezeichnung += Truncate(tmXmlTaxData.GetUnternehmerParam("Bezeichnung").Trim(), 20);
            }            
            if (!string.IsNullOrEmpty(strBezeichnung))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "Bezeichnung", strBezeichnung);
                blnRetValue = true;
            }
            //'' Name des Unternehmer
            string strName = string.Empty;
            strName += Truncate(tmXmlTaxData.GetUnternehmerParam("Name").Trim(), 60);
            if (!string.IsNullOrEmpty(strName))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "Name", strName);
                blnRetValue = true;
            }
            string strVorname = string.Empty;
            strVorname += Truncate(tmXmlTaxData.GetUnternehmerParam("Vorname").Trim(),30);
            if (!string.IsNullOrEmpty(strVorname))
            {
                appendSubNode(ref retDocument,  ref pUnternehmerData, "Vorname", strVorname);
                blnRetValue = true;
            }
            string strNamensvorsatz = string.Empty;
            strNamensvorsatz += Truncate(tmXmlTaxData.GetUnternehmerParam("Namensvorsatz").Trim(), 20);
            if (!string.IsNullOrEmpty(strNamensvorsatz))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "Namensvorsatz", strNamensvorsatz);
                blnRetValue = true;
            }
            string strNamenszusatz = string.Empty;
            strNamenszusatz += Truncate(tmXmlTaxData.GetUnternehmerParam("Namenszusatz").Trim(), 20);
            if (!string.IsNullOrEmpty(strNamenszusatz))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "Namenszusatz", strNamenszusatz);
                blnRetValue = true;
            }
            string strStr = string.Empty;
            strStr += Truncate(tmXmlTaxData.GetUnternehmerParam("Str").Trim(), 33);            
            if (!string.IsNullOrEmpty(strStr))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "Str", strStr);
                blnRetValue = true;
            }
            string strHausnummer = string.Empty;
            strHausnummer += Truncate(tmXmlTaxData.GetUnternehmerParam("Hausnummer").Trim(), 9);
            if (!string.IsNullOrEmpty(strHausnummer))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "Hausnummer", strHausnummer);
                blnRetValue = true;
            }
            string strHNrZusatz = string.Empty;
            strHNrZusatz += Truncate(tmXmlTaxData.GetUnternehmerParam("HNrZusatz").Trim(), 15);            
            if (!string.IsNullOrEmpty(strHNrZusatz))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "HNrZusatz", strHNrZusatz);
                blnRetValue = true;
            }
            string strAnschriftenZusatz = string.Empty;
            strAnschriftenZusatz += Truncate(tmXmlTaxData.GetUnternehmerParam("AnschriftenZusatz").Trim(), 40);            
            if (!string.IsNullOrEmpty(strAnschriftenZusatz))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "AnschriftenZusatz", strAnschriftenZusatz);
                blnRetValue = true;
            }
            string strPLZ = string.Empty;
            //Vorsicht ist mal data null und mal Empty, zurzeitz nur Empty, deshalb später noch mal als Einzel-Check
            strPLZ += Truncate(tmXmlTaxData.GetUnternehmerParam("PLZ").Trim(), 5);
            if (!string.IsNullOrEmpty(strPLZ))
            {
                int intTempValue = 0;
                bool isPlz = int.TryParse(strPLZ, NumberStyles.Number, null, out intTempValue);
                // A PLZ is kept only if it has exactly 5 characters, parses to a value above zero
                // and matches five digits; because the length is already 5, the unanchored pattern
                // must cover the whole string. "0123" and "00000" are both dropped.
                if ((strPLZ.Length != 5) || (intTempValue <= 0) || (System.Text.RegularExpressions.Regex.IsMatch(strPLZ, "\\d{5}") == false) || (isPlz == false))
                {
                    strPLZ = string.Empty;
                }
            }
            string strOrt = string.Empty;
            strOrt += Truncate(tmXmlTaxData.GetUnternehmerParam("Ort").Trim(), 34);
            // Ort is appended before PLZ, so in the output Ort precedes PLZ; the same order is
            // used in the Berater block.
            if (!string.IsNullOrEmpty(strOrt))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "Ort", strOrt);
                blnRetValue = true;
            }
            //'' Denn vorher kam noch ein Fehler: (Knoten existiert schon)
            if (!string.IsNullOrEmpty(strPLZ))
            {
                // The validated PLZ is written separately, after Ort, and it alone does not
                // require Ort to be present.
                strPLZ = Truncate(strPLZ.Trim(), 5);
                appendSubNode(ref retDocument, ref pUnternehmerData, "PLZ", strPLZ);
                blnRetValue = true;
            }
            string strAuslandsPLZ = string.Empty;            
            strAuslandsPLZ += Truncate(tmXmlTaxData.GetUnternehmerParam("AuslandsPLZ").Trim(), 13);
            if (!string.IsNullOrEmpty(strAuslandsPLZ))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "AuslandsPLZ", strAuslandsPLZ);
                blnRetValue = true;
            }

            string strLand = string.Empty;
            strLand += Truncate(tmXmlTaxData.GetUnternehmerParam("Land").Trim(), 20);
            if (!string.IsNullOrEmpty(strLand))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "Land", strLand);
                blnRetValue = true;
            }
            string strPostfachOrt = string.Empty;
            strPostfachOrt += Truncate(tmXmlTaxData.GetUnternehmerParam("PostfachOrt").Trim(), 34);          
            if (!string.IsNullOrEmpty(strPostfachOrt))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "PostfachOrt", strPostfachOrt);
                blnRetValue = true;
            }
            string strPostfach = string.Empty;
            strPostfach += Truncate(tmXmlTaxData.GetUnternehmerParam("Postfach").Trim(), 10);
            if (!string.IsNullOrEmpty(strPostfach))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "Postfach", strPostfach);
                blnRetValue = true;
            }
            string strPostfachPLZ = string.Empty;
            strPostfachPLZ += Truncate(tmXmlTaxData.GetUnternehmerParam("PostfachPLZ").Trim(), 5);
            if (!string.IsNullOrEmpty(strPostfachPLZ))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "PostfachPLZ", strPostfachPLZ);
                blnRetValue = true;
            }
            string strGKPLZ = string.Empty;
            strGKPLZ += Truncate(tmXmlTaxData.GetUnternehmerParam("GKPLZ").Trim(), 5);
            if (!string.IsNullOrEmpty(strGKPLZ))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "GKPLZ", strGKPLZ);
                blnRetValue = true;
            }
            string strTelefon = string.Empty;
            strTelefon += Truncate(tmXmlTaxData.GetUnternehmerParam("Telefon").Trim(), 20);
            if (!string.IsNullOrEmpty(strTelefon))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "Telefon", strTelefon);
                blnRetValue = true;
            }
            string strEmail = string.Empty;
            strEmail += Truncate(tmXmlTaxData.GetUnternehmerParam("Email").Trim(), 70);
            if (!string.IsNullOrEmpty(strEmail))
            {
                appendSubNode(ref retDocument, ref pUnternehmerData, "Email", strEmail);
                blnRetValue = true;
            }
            #endregion

            return blnRetValue;
        }

        /// <summary>
        /// Fills the Mandant element with name, first name, client number and handler mark, each
        /// cut to its length and skipped when empty; nothing is returned, and the element stays in
        /// the output even if it ends up empty.
        /// </summary>
        private void SetMandantData(ref XmlDocument retDocument,
                              ref XmlNode pMandantData,
                             TmXmlTaxData tmXmlTaxData,
                             OptionenAlle optionenAlle)
        {
            #region "MANDANT"
            //'' Name des Mandanten
            string strName = string.Empty;
            strName += Truncate(tmXmlTaxData.GetMandantParam("Name").Trim(), 60);
            if (!string.IsNullOrEmpty(strName))
            {
                appendSubNode(ref retDocument, ref pMandantData, "Name", strName);
            }
            string strVorname = string.Empty;
            strVorname += Truncate(tmXmlTaxData.GetMandantParam("Vorname").Trim(), 30);
            if (!string.IsNullOrEmpty(strVorname))
            {
                appendSubNode(ref retDocument, ref pMandantData, "Vorname", strVorname);
            }
            string strMandantenNr = string.Empty;
            strMandantenNr += Truncate(tmXmlTaxData.GetMandantParam("MandantenNr").Trim(), 60);
            if (!string.IsNullOrEmpty(strMandantenNr))
            {
                appendSubNode(ref retDocument, ref pMandantData, "MandantenNr", strMandantenNr);
            }
            string strBearbeiterkennzeichen = string.Empty;
            strBearbeiterkennzeichen += Truncate(tmXmlTaxData.GetMandantParam("Bearbeiterkennzeichen").Trim(), 20);
            if (!string.IsNullOrEmpty(strBearbeiterkennzeichen))
            {
                appendSubNode(ref retDocument, ref pMandantData, "Bearbeiterkennzeichen", strBearbeiterkennzeichen);
            }
            #endregion
        }

        /// <summary>
        /// Builds the adviser fields from either the program's adviser parameters or the values
        /// typed into OptionenBerater, appends each non-empty one and returns whether any was
        /// written; it is called first with a null parent as a dry run.
        /// </summary>
        private bool SetBeraterData(ref XmlDocument retDocument,
                             ref XmlNode pBeraterData,
                             TmXmlTaxData tmXmlTaxData,
                             OptionenAlle optionenAlle)
        {
            #region "BERATER"
            bool blnRetValue = false;            
            //'' Bezeichnung, Name, Vorname, Namensvorsatz, Namenzusatz, Strasse, Haunsnummer, HNrzusatz, AnschriftenZUsatz, PLZ, Auslands-PLZ, Ort, Land, PostfachOrt, Postfach, PostfachPL, GKPLZ, Telefon, EMail

            string strBezeichnung = string.Empty;
            // RadioDatenAusRWProgramm picks the parameter getter; otherwise the typed option value
            // is used, and a null or empty option simply leaves the field out.
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                //Bezeichnung entspricht der Steuerberatergesellschaft bei Anmeldungen ab 2014, bis dahin spricht der Berater von der Kanzlei, wobei bei Einzelberatern der Sachbearbeiter in der Regel mit Kanzlei gleich gesetzt werden kann, es aber nicht muss.
                if ((tmXmlTaxData.GetJahr() == 2014) || (tmXmlTaxData.GetJahr() == 2015))
                {
                    strBezeichnung += Truncate(tmXmlTaxData.GetBeraterParam("Bezeichnung").Trim(), 50);
                }
                else
                {
                    strBezeichnung += Truncate(tmXmlTaxData.GetBeraterParam("Bezeichnung").Trim(), 20);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrBezeichnung))
                {
                    //Bezeichnung entspricht der Steuerberatergesellschaft bei Anmeldungen ab 2014, bis dahin spricht der Berater von der Kanzlei, wobei bei Einzelberatern der Sachbearbeiter in der Regel mit Kanzlei gleich gesetzt werden kann, es aber nicht muss.
                    if ((tmXmlTaxData.GetJahr() == 2014) || (tmXmlTaxData.GetJahr() == 2015))
                    {
                        strBezeichnung += Truncate(optionenAlle.OptionenBerater.StrBezeichnung.Trim(), 50);
                    }
                    else
                    {
                        strBezeichnung += Truncate(optionenAlle.OptionenBerater.StrBezeichnung.Trim(), 20);
                    }
                }
            }
            if (!string.IsNullOrEmpty(strBezeichnung))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "Bezeichnung", strBezeichnung);
            }
            //'' Name des Beraters
            string strName = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strName += Truncate(tmXmlTaxData.GetBeraterParam("Name").Trim(), 60);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrName))
                {
                    strName += Truncate(optionenAlle.OptionenBerater.StrName.Trim(), 60);
                }
            }
            if (!string.IsNullOrEmpty(strName))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "Name", strName);
            }
            string strVorname = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strVorname += Truncate(tmXmlTaxData.GetBeraterParam("Vorname").Trim(), 30);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrVorname))
                {
                    strVorname += Truncate(optionenAlle.OptionenBerater.StrVorname.Trim(), 30);
                }
            }
            if (!string.IsNullOrEmpty(strVorname))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "Vorname", strVorname);
            }
            string strNamensvorsatz = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strNamensvorsatz += Truncate(tmXmlTaxData.GetBeraterParam("Namensvorsatz").Trim(), 20);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrNamensvorsatz))
                {
                    strNamensvorsatz += Truncate(optionenAlle.OptionenBerater.StrNamensvorsatz.Trim(), 20);
                }
            }
            if (!string.IsNullOrEmpty(strNamensvorsatz))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "Namensvorsatz", strNamensvorsatz);
            }
            string strNamenszusatz = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strNamenszusatz += Truncate(tmXmlTaxData.GetBeraterParam("Namenszusatz").Trim(), 20);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrNamenszusatz))
                {
                    strNamenszusatz += Truncate(optionenAlle.OptionenBerater.StrNamenszusatz.Trim(), 20);
                }
            }
            if (!string.IsNullOrEmpty(strNamenszusatz))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "Namenszusatz", strNamenszusatz);
            }
            string strStrasse = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strStrasse += Truncate(tmXmlTaxData.GetBeraterParam("Str").Trim(), 33);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrStrasse))
                {
                    strStrasse += Truncate(optionenAlle.OptionenBerater.StrStrasse.Trim(), 33);
                }
            }
            if (!string.IsNullOrEmpty(strStrasse))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "Str", strStrasse);
            }
            string strHausnummer = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strHausnummer += Truncate(tmXmlTaxData.GetBeraterParam("Hausnummer").Trim(), 9);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrHausnummer))
                {
                    strHausnummer += Truncate(optionenAlle.OptionenBerater.StrHausnummer.Trim(), 9);
                }
            }
            if (!string.IsNullOrEmpty(strHausnummer))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "Hausnummer", strHausnummer);
            }
            string strHNrZusatz = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strHNrZusatz += Truncate(tmXmlTaxData.GetBeraterParam("HNrZusatz").Trim(), 15);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrHausnummernZusatz))
                {
                    strHNrZusatz += Truncate(optionenAlle.OptionenBerater.StrHausnummernZusatz.Trim(), 15);
                }
            }
            if (!string.IsNullOrEmpty(strHNrZusatz))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "HNrZusatz", strHNrZusatz);
            }
            string strAnschriftenZusatz = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strAnschriftenZusatz += Truncate(tmXmlTaxData.GetBeraterParam("AnschriftenZusatz").Trim(), 40);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrAnschriftzusatz))
                {
                    strAnschriftenZusatz += Truncate(optionenAlle.OptionenBerater.StrAnschriftzusatz.Trim(), 40);
                }
            }
            if (!string.IsNullOrEmpty(strAnschriftenZusatz))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "AnschriftenZusatz", strAnschriftenZusatz);
            }
            string strPLZ = string.Empty;
            string strOrt = string.Empty;
            bool blnPlzFromOrt = false;
            // In program mode an empty PLZ is derived from the leading number of Ort, and
            // blnPlzFromOrt later strips that number from Ort as well.
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strPLZ += tmXmlTaxData.GetBeraterParam("PLZ");
                if (string.IsNullOrEmpty(strPLZ))
                {
                    //'' Aus Ort-Wert holen
                    strOrt = tmXmlTaxData.GetBeraterParam("Ort");
                    strPLZ = GetPlzFromBeraterOrt(strOrt);
                    blnPlzFromOrt = true;
                }
            }
            else
            {
                // In manual mode the PLZ is taken as typed, with no check for five digits, unlike
                // the Unternehmer block.
                strPLZ += optionenAlle.OptionenBerater.StrPostleitzahl;
            }
            strOrt = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strOrt += tmXmlTaxData.GetBeraterParam("Ort");
                if (blnPlzFromOrt == true)
                {
                    strOrt = tmXmlTaxData.GetBeraterParam("Ort");
                    strOrt = GetOrtFromBeraterOrt(strOrt);
                }
            }
            else
            {
                // The manual Ort is assigned without a null check; the IsNullOrEmpty test below
                // covers a null value.
                strOrt = optionenAlle.OptionenBerater.StrOrt;
            }
            if (!string.IsNullOrEmpty(strOrt))
            {
                // Ort and PLZ are trimmed and truncated here rather than when read, because the
                // program-mode values arrive untrimmed.
                strOrt = Truncate(strOrt.Trim(), 34);
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "Ort", strOrt);
            }
            if (!string.IsNullOrEmpty(strPLZ))
            {
                strPLZ = Truncate(strPLZ.Trim(), 5);
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "PLZ", strPLZ);
            }
            string strAuslandsPLZ = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strAuslandsPLZ += Truncate(tmXmlTaxData.GetBeraterParam("AuslandsPLZ").Trim(), 13);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrAuslandsPlz))
                {
                    strAuslandsPLZ += Truncate(optionenAlle.OptionenBerater.StrAuslandsPlz.Trim(), 13);
                }
            }
            if (!string.IsNullOrEmpty(strAuslandsPLZ))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "AuslandsPLZ", strAuslandsPLZ);
            }
            string strLand = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strLand += Truncate(tmXmlTaxData.GetBeraterParam("Land").Trim(), 20);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrLand))
                {
                    strLand += Truncate(optionenAlle.OptionenBerater.StrLand.Trim(), 20);
                }
            }
            if (!string.IsNullOrEmpty(strLand))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "Land", strLand);
            }
            string strPostfachOrt = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strPostfachOrt += Truncate(tmXmlTaxData.GetBeraterParam("PostfachOrt").Trim(), 34);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrPostfachOrt))
                {
                    strPostfachOrt += Truncate(optionenAlle.OptionenBerater.StrPostfachOrt.Trim(), 34);
                }
            }
            if (!string.IsNullOrEmpty(strPostfachOrt))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "PostfachOrt", strPostfachOrt);
            }
            string strPostfach = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strPostfach += Truncate(tmXmlTaxData.GetBeraterParam("Postfach").Trim(), 10);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrPostfach))
                {
                    strPostfach += Truncate(optionenAlle.OptionenBerater.StrPostfach.Trim(), 10);
                }
            }
            // The Postfach element is written only when a value was found, whichever branch
            // supplied it.
            if (!string.IsNullOrEmpty(strPostfach))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "Postfach", strPostfach);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrPostfach))
                {
                    strPostfach += Truncate(optionenAlle.OptionenBerater.StrPostfach.Trim(), 10);
                }
            }
            string strPostfachPLZ = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strPostfachPLZ += Truncate(tmXmlTaxData.GetBeraterParam("PostfachPLZ").Trim(), 5);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrPostfachPlz))
                {
                    strPostfachPLZ += Truncate(optionenAlle.OptionenBerater.StrPostfachPlz.Trim(), 5);
                }
            }
            if (!string.IsNullOrEmpty(strPostfachPLZ))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "PostfachPLZ", strPostfachPLZ);
            }
            string strGKPLZ = string.Empty;
            if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
            {
                strGKPLZ += Truncate(tmXmlTaxData.GetBeraterParam("GKPLZ").Trim(), 5);
            }
            else
            {
                if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrPostfachGKPlz))
                {
                    strGKPLZ += Truncate(optionenAlle.OptionenBerater.StrPostfachGKPlz.Trim(), 5);
                }
            }
            if (!string.IsNullOrEmpty(strGKPLZ))
            {
                blnRetValue = true;
                appendSubNode(ref retDocument, ref pBeraterData, "GKPLZ", strGKPLZ);
            }

            //'' Telefonnummer Vom Berater
            if (optionenAlle.OptionenBerater.CheckBoxNummerUnterdruecken == false)
            {
                string strTelefon = string.Empty;
                if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
                {
                    strTelefon += Truncate(tmXmlTaxData.GetBeraterParam("Telefon").Trim(), 20);
                }
                else
                {
                    if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrTelefonNummer))
                    {
                        strTelefon += Truncate(optionenAlle.OptionenBerater.StrTelefonNummer.Trim(), 20);
                    }
                }
                if (!string.IsNullOrEmpty(strTelefon))
                {
                    blnRetValue = true;
                    appendSubNode(ref retDocument, ref pBeraterData, "Telefon", strTelefon);
                }
            }
            //'' EMail Vom Berater
            if (optionenAlle.OptionenBerater.CheckBoxEmailUnterdruecken == false)
            {
                string strEmail = string.Empty;
                if (optionenAlle.OptionenBerater.RadioDatenAusRWProgramm)
                {
                    strEmail += Truncate(tmXmlTaxData.GetBeraterParam("Email").Trim(), 70);
                }
                else
                {
                    if (!string.IsNullOrEmpty(optionenAlle.OptionenBerater.StrEmailAdresse))
                    {
                        strEmail += Truncate(optionenAlle.OptionenBerater.StrEmailAdresse.Trim(), 70);
                    }
                }
                if (!string.IsNullOrEmpty(strEmail))
                {
                    blnRetValue = true;
                    appendSubNode(ref retDocument, ref pBeraterData, "Email", strEmail);
                }
            }
            #endregion

            return blnRetValue;
        }

        /// <summary>
        /// Writes the Lohnsteueranmeldung block: Jahr, Zeitraum, Steuernummer and Kz09 first, then
        /// one element for each KZ0 child of DATENSATZVAR in document order.
        /// </summary>
        private void createElsterFormatTorderelSteuerfallLohnsteueranmeldung(ref XmlDocument retDocument,
                                                    ref XmlNode pSteuerfall,
                                                    TmXmlTaxData tmXmlTaxData,
                                                    OptionenAlle optionenAlle)
        {
            //'' Inhalte
            //'' Jahr
            //'' Zeitraum
            //'' Kz09 - Überweisung der Zahllast
            //'' Alle Kz
            XmlNode pLohnsteueranmeldung;

            pLohnsteueranmeldung = retDocument.CreateNode(XmlNodeType.Element, "Lohnsteueranmeldung", "http://www.elster.de/2002/XMLSchema");
            pSteuerfall.AppendChild(pLohnsteueranmeldung);

            // Jahr is "20" followed by the two-character JAHR, so "14" becomes "2014".
            string tempValue = string.Empty;
            tempValue += "20";
            tempValue += tmXmlTaxData.GetTorderelEORData("JAHR");

            appendSubNode(ref retDocument, ref pLohnsteueranmeldung, "Jahr", tempValue);

            tempValue = string.Empty;
            tempValue += tmXmlTaxData.GetTorderelEORData("ZEITRAUM");
            appendSubNode(ref retDocument, ref pLohnsteueranmeldung, "Zeitraum", tempValue);

            string tempSteuernr = tmXmlTaxData.GetSteuernummer();
            appendSubNode(ref retDocument, ref pLohnsteueranmeldung, "Steuernummer", tempSteuernr);

            string tempKz09 = tmXmlTaxData.GetKz09();
            appendSubNode(ref retDocument, ref pLohnsteueranmeldung, "Kz09", tempKz09);

            //' Zu Durchsuchende RelativerPfad
            XmlNode myRoot = tmXmlTaxData.XmlDocumentTorderel.SelectSingleNode("//*[local-name() = 'ERKLAERUNGS_UEBERMITTLUNG']");
            XmlNode pErklDaten = myRoot.SelectSingleNode("DATENSATZVAR");
            XmlNodeList nodeList = null;
            //' Alle KZ's holen
            try
            {
                // The catch discards any exception from SelectNodes, including the
                // NullReferenceException raised when DATENSATZVAR is missing, and leaves nodeList
                // null.
                nodeList = pErklDaten.SelectNodes("*");
            }
            catch (System.Exception)
            {
            }

            XmlNode curNode;
            string curValue = string.Empty;
            long curValueLong;
            int i = 0;

            // The loop covers every direct child element of DATENSATZVAR; children whose names
            // match neither test below are skipped.
            for (i = 0; i <= nodeList.Count - 1; i++)
            {
                curNode = nodeList.Item(i);
                //'' Element Kz23 (Begruendung)
                //''   name: Kz23_Begruendung

                string tempKzValueName = string.Empty;
                tempKzValueName += curNode.Name;
                // The reason text is checked first because its name also contains "KZ0"; it is
                // copied as text under the name Kz23_Begruendung.
                if (tempKzValueName == "KZ023_Begruendung")
                {
                    string tempKzStringValue = string.Empty;
                    tempKzStringValue += curNode.InnerText;
                    appendSubNode(ref retDocument, ref pLohnsteueranmeldung, "Kz23_Begruendung", tempKzStringValue);
                }
                else if (tempKzValueName.IndexOf("KZ0") >= 0)
                {
                    string tempKzValue = string.Empty;
                    tempKzValue += curNode.InnerText;
                    double tempValue1 = 0;
                    double.TryParse(tempKzValue, NumberStyles.Number, null, out tempValue1);
                    // The characters after the first three give the field number: "KZ041" gives
                    // "041" and so 41.
                    string sKZ = tempKzValueName.Substring(3);
                    int iKZ = 0;
                    bool currFieldEmptyWithZero = false;
                    int.TryParse(sKZ, NumberStyles.Number, null, out iKZ);
                    // A value that does not parse as a whole number leaves curValueLong at 0, so
                    // such a field is written as 0, or 0.00 for listed fields.
                    long.TryParse(tempKzValue, NumberStyles.Number, null, out curValueLong);

                    //'BEGIN: Entweder die fest definierten Zahlen oder halt alle mit Dezimalwert versehen
                    curValue = curValueLong.ToString();
                    int isNegativeCV = 0;
                    // ToString never returns an empty string, so index 0 is safe; the sign is
                    // remembered so padding below applies to the digits only.
                    if (curValue[0] == '-')
                    {
                        isNegativeCV = 1;
                    }
                    //'' LStA besondere Behandlung der Numerikwerte die einen Value ohne Nachkommer haben
                    switch (tmXmlTaxData.XmlDocumentTorderelAnmeldungstyp)
                    {
                        case TmXmlTaxData.Anmeldungstyp.TM_LOHNSTEUER:
                            // The listed field numbers are treated as values with two implied
                            // decimal places; every other field is written as a plain whole
                            // number.
                            switch (iKZ)
                            {
                                //'' E#207, LohnsteuerAnmeldung Kz87 wird nun nicht mehr übertragen.
                                case 33:
                                case 40:
                                case 41:
                                case 42:
                                case 43:
                                case 44:
                                case 45:
                                case 46:
                                case 47:
                                case 48:
                                case 49:
                                case 61:
                                case 62:
                                case 63:
                                case 64:
                                case 65:
                                case 66:
                                case 67:
                                case 68:
                                case 69:
                                case 70:
                                case 72:
                                case 73:
                                case 74:
                                case 76:
                                case 77:
                                case 78:
                                case 83:
                                case 92:
                                    {
                                        currFieldEmptyWithZero = true;
                                        break;
                                    }
                                default:
                                    {
                                        currFieldEmptyWithZero = false;
                                        break;
                                    }
                            }
                            //''BEGIN: E#568 wir müssen bei bestimmten Feldern Falsch die 0.-Anhänge entfernen
                            if (curValue.Substring(isNegativeCV).Length < 4)
                            {
                                if (currFieldEmptyWithZero == true)
                                {
                                    string tempString = string.Empty;
                                    tempString += "0000000000000000000000";
                                    tempString += curValue.Substring(isNegativeCV);
                                    tempString = tempString.Substring(tempString.Length - 3, 3);
                                    if (isNegativeCV == 1)
                                    {
                                        tempString = "-" + tempString;
                                    }
                                    curValue = tempString;
                                }
                            }
                            //''ENDE: E#568 wir müssen bei bestimmten Feldern Falsch die 0.-Anhänge entfernen
                            break;
                    }
                    tempKzValue = curValue;
                    //Wir überprüfen die Torderel-Format Daten auf volle Eurowerte und setzen in dem Fall den elster Wert zu einem entsprechenden zweistelligen Euro-Wert
                    string sTmpVal = tempKzValue;
                    // The point goes before the last two digits: "005" becomes "0.05", "-007"
                    // becomes "-0.07" and "12345" becomes "123.45".
                    if (currFieldEmptyWithZero)
                    {
                        sTmpVal = tempKzValue.Substring(0, tempKzValue.Length - 2) + "." + tempKzValue.Substring(tempKzValue.Length - 2, 2);
                    }
                    // The tag is "Kz" with the number padded to at least two digits: 41 gives
                    // "Kz41", 9 gives "Kz09" and 123 gives "Kz123".
                    string sTmpTag = string.Format("Kz{0:00}", iKZ);

                    appendSubNode(ref retDocument, ref pLohnsteueranmeldung, sTmpTag, sTmpVal);
                }
            }
        }

        /// <summary>
        /// Writes the Umsatzsteuervoranmeldung block with the same header fields and the same KZ0
        /// loop as the wage-tax block, but with its own list of decimal fields.
        /// </summary>
        private void createElsterFormatTorderelSteuerfallUmsatzsteuervoranmeldung(ref XmlDocument retDocument,
                                              ref XmlNode pSteuerfall,
                                              TmXmlTaxData tmXmlTaxData,
                                              OptionenAlle optionenAlle)
        {
            XmlNode pUmsatzsteuervoranmeldung;
            pUmsatzsteuervoranmeldung = retDocument.CreateNode(XmlNodeType.Element, "Umsatzsteuervoranmeldung", "http://www.elster.de/2002/XMLSchema");
            pSteuerfall.AppendChild(pUmsatzsteuervoranmeldung);

            string tempValue = string.Empty;
            tempValue += "20";
            tempValue += tmXmlTaxData.GetTorderelEORData("JAHR");
            appendSubNode(ref retDocument, ref pUmsatzsteuervoranmeldung, "Jahr", tempValue);

            tempValue = string.Empty;
            tempValue += tmXmlTaxData.GetTorderelEORData("ZEITRAUM");
            appendSubNode(ref retDocument, ref pUmsatzsteuervoranmeldung, "Zeitraum", tempValue);

            string tempSteuernr = tmXmlTaxData.GetSteuernummer();
            appendSubNode(ref retDocument, ref pUmsatzsteuervoranmeldung, "Steuernummer", tempSteuernr);

            string tempKz09 = tmXmlTaxData.GetKz09();
            appendSubNode(ref retDocument, ref pUmsatzsteuervoranmeldung, "Kz09", tempKz09);

            //' Ausgabe aller Nodes mit Kennzahlen, die aus dem TORDEREL-Format stammen.
            //' Zu Durchsuchende RelativerPfad
            XmlNode myRoot = tmXmlTaxData.XmlDocumentTorderel.SelectSingleNode("//*[local-name() = 'ERKLAERUNGS_UEBERMITTLUNG']");
            // As in the wage-tax block, a missing ERKLAERUNGS_UEBERMITTLUNG makes this line throw,
            // while a missing DATENSATZVAR is caught below and leaves nodeList null.
            XmlNode pErklDaten = myRoot.SelectSingleNode("DATENSATZVAR");
            XmlNodeList nodeList = null;
            //' Alle KZ's holen
            try
            {
                nodeList = pErklDaten.SelectNodes("*");
            }
            catch (Exception)
            {
            }

            XmlNode curNode;
            string curValue = string.Empty;
            long curValueLong;
            int i = 0;

            for (i = 0; i <= nodeList.Count - 1; i++)
            {
                curNode = nodeList.Item(i);
                //'' Element Kz23 (Begruendung)
                //''   name: Kz23_Begruendung

                string tempKzValueName = string.Empty;
                tempKzValueName += curNode.Name;
                // The reason field is copied as text under Kz23_Begruendung, before the numeric
                // test that its name would also pass.
                if (tempKzValueName == "KZ023_Begruendung")
                {
                    string tempKzStringValue = string.Empty;
                    tempKzStringValue += curNode.InnerText;
                    appendSubNode(ref retDocument, ref pUmsatzsteuervoranmeldung, "Kz23_Begruendung", tempKzStringValue);
                }
                else if (tempKzValueName.IndexOf("KZ0") >= 0)
                {
                    string tempKzValue = string.Empty;
                    tempKzValue += curNode.InnerText;
                    double tempValue1 = 0;
                    double.TryParse(tempKzValue, NumberStyles.Number, null, out tempValue1);
                    string sKZ = tempKzValueName.Substring(3);
                    int iKZ = 0;

                    bool currFieldEmptyWithZero = false;

                    int.TryParse(sKZ, NumberStyles.Number, null, out iKZ);
                    long.TryParse(tempKzValue, NumberStyles.Number, null, out curValueLong);

                    //'BEGIN: Entweder die fest definierten Zahlen oder halt alle mit Dezimalwert versehen
                    curValue = curValueLong.ToString();
                    int isNegativeCV = 0;
                    if (curValue[0] == '-')
                    {
                        isNegativeCV = 1;
                    }
                    //'' UStVa besondere Behandlung der Numerikwerte die einen Value ohne Nachkommer haben
                    switch (tmXmlTaxData.XmlDocumentTorderelAnmeldungstyp)
                    {
                        // The decimal list applies to all three sales-tax types; for wage tax the
                        // flag stays false here, so every value is written as a whole number.
                        case TmXmlTaxData.Anmeldungstyp.TM_USTVA:
                        case TmXmlTaxData.Anmeldungstyp.TM_UST111:
                        case TmXmlTaxData.Anmeldungstyp.TM_DAUERFRISTVERLAENGERUNG:
                            switch (iKZ)
                            {
                                case 36:
                                case 39:
                                case 47:
                                case 53:
                                case 58:
                                case 59:
                                case 61:
                                case 62:
                                case 63:
                                case 64:
                                case 65:
                                case 66:
                                case 67:
                                case 69:
                                case 74:
                                case 75:
                                case 79:
                                case 80:
                                case 83:
                                case 85:
                                case 96:
                                case 98:
                                    currFieldEmptyWithZero = true;
                                    break;
                                default:
                                    currFieldEmptyWithZero = false;
                                    break;
                            }
                            break;
                    }
                    //''BEGIN: E#568 wir müssen bei bestimmten Feldern Falsch die 0.-Anhänge entfernen
                    if (curValue.Substring(isNegativeCV).Length < 4)
                    {
                        if (currFieldEmptyWithZero == true)
                        {
                            string tempString = string.Empty;
                            tempString += "0000000000000000000000";
                            tempString += curValue.Substring(isNegativeCV);
                            tempString = tempString.Substring(tempString.Length - 3, 3);
                            if (isNegativeCV == 1)
                            {
                                tempString = "-" + tempString;
                            }
                            curValue = tempString;
                        }
                    }
                    //''ENDE: E#568 wir müssen bei bestimmten Feldern Falsch die 0.-Anhänge entfernen
                    tempKzValue = curValue;
                    string sTmpVal = tempKzValue;
                    if (currFieldEmptyWithZero)
                    {
                        sTmpVal = tempKzValue.Substring(0, tempKzValue.Length - 2) + "." + tempKzValue.Substring(tempKzValue.Length - 2, 2);
                    }
                    // The same tag format as in the wage-tax block: 81 gives "Kz81" and 5 gives
                    // "Kz05".
                    string sTmpTag = string.Format("Kz{0:00}", iKZ);

                    appendSubNode(ref retDocument, ref pUmsatzsteuervoranmeldung, sTmpTag, sTmpVal);
                }
            }
        }

        /// <summary>
        /// Writes the Umsatzsteuersondervorauszahlung block from named values instead of a loop:
        /// Jahr and Steuernummer, optional Kz10, Kz23, Kz23_Begruendung, Kz26 and Kz29, then Kz38
        /// and Kz09.
        /// </summary>
        private void createElsterFormatTorderelSteuerfallUmsatzsteuersondervorauszahlung(ref XmlDocument retDocument,
                                              ref XmlNode pSteuerfall,
                                              TmXmlTaxData tmXmlTaxData,
                                              OptionenAlle optionenAlle)
        {
            XmlNode pUmsatzsteuersondervorauszahlung;

            pUmsatzsteuersondervorauszahlung = retDocument.CreateNode(XmlNodeType.Element, "Umsatzsteuersondervorauszahlung", "http://www.elster.de/2002/XMLSchema");
            pSteuerfall.AppendChild(pUmsatzsteuersondervorauszahlung);

            string tempValue = string.Empty;
            tempValue += "20";
            tempValue += tmXmlTaxData.GetTorderelEORData("JAHR");
            appendSubNode(ref retDocument, ref pUmsatzsteuersondervorauszahlung, "Jahr", tempValue);

            string tempSteuernr = tmXmlTaxData.GetSteuernummer();
            appendSubNode(ref retDocument, ref pUmsatzsteuersondervorauszahlung, "Steuernummer", tempSteuernr);

            // Each optional value is appended only when its text is not empty, so absent values
            // produce no element.
            string tempValue1 = tmXmlTaxData.GetTorderelEORData("KZ010");
            if (tempValue1.Length > 0)
            {
                appendSubNode(ref retDocument, ref pUmsatzsteuersondervorauszahlung, "Kz10", tempValue1);
            }
            string tempValue2 = tmXmlTaxData.GetTorderelEORData("KZ023");
            if (tempValue2.Length > 0)
            {
                appendSubNode(ref retDocument, ref pUmsatzsteuersondervorauszahlung, "Kz23", tempValue2);
            }
            string tempValue3 = tmXmlTaxData.GetTorderelEORData("KZ023_Begruendung");
            if (tempValue3.Length > 0)
            {
                appendSubNode(ref retDocument, ref pUmsatzsteuersondervorauszahlung, "Kz23_Begruendung", tempValue3);
            }

            string tempValue4 = tmXmlTaxData.GetTorderelEORData("KZ026");
            if (tempValue4.Length > 0)
            {
                appendSubNode(ref retDocument, ref pUmsatzsteuersondervorauszahlung, "Kz26", tempValue4);
            }

            string tempValue5 = tmXmlTaxData.GetTorderelEORData("KZ029");
            if (tempValue5.Length > 0)
            {
                appendSubNode(ref retDocument, ref pUmsatzsteuersondervorauszahlung, "Kz29", tempValue5);
            }

            // Kz38 is appended even when empty, in which case the element has no text.
            string tempValue6 = tmXmlTaxData.GetTorderelEORData("KZ038");
            appendSubNode(ref retDocument, ref pUmsatzsteuersondervorauszahlung, "Kz38", tempValue6);

            // Kz09 comes last in this block, after the Kz values, while the other blocks place it
            // right after Steuernummer.
            string tempKz09 = tmXmlTaxData.GetKz09();
            appendSubNode(ref retDocument, ref pUmsatzsteuersondervorauszahlung, "Kz09", tempKz09);

        }

        /// <summary>
        /// Writes the Dauerfristverlaengerung block: Jahr, Steuernummer and Kz09 always, then Kz23
        /// and its reason text only when they are not empty.
        /// </summary>
        private void createElsterFormatTorderelSteuerfallDauerfristverlaengerung(ref XmlDocument retDocument,
                                       ref XmlNode pSteuerfall,
                                       TmXmlTaxData tmXmlTaxData,
                                       OptionenAlle optionenAlle)
        {
            XmlNode pDauerfristverlaengerung;
            pDauerfristverlaengerung = retDocument.CreateNode(XmlNodeType.Element, "Dauerfristverlaengerung", "http://www.elster.de/2002/XMLSchema");
            pSteuerfall.AppendChild(pDauerfristverlaengerung);

            string tempValue = string.Empty;
            tempValue += "20";
            tempValue += tmXmlTaxData.GetTorderelEORData("JAHR");
            appendSubNode(ref retDocument, ref pDauerfristverlaengerung, "Jahr", tempValue);

            string tempSteuernr = tmXmlTaxData.GetSteuernummer();
            appendSubNode(ref retDocument, ref pDauerfristverlaengerung, "Steuernummer", tempSteuernr);

            string tempKz09 = tmXmlTaxData.GetKz09();
            appendSubNode(ref retDocument, ref pDauerfristverlaengerung, "Kz09", tempKz09);

            // Kz23 and Kz23_Begruendung are copied as read, without the decimal handling of the
            // loop-based blocks.
            string tempValue1 = tmXmlTaxData.GetTorderelEORData("KZ023");
            if (tempValue1.Length > 0)
            {
                appendSubNode(ref retDocument, ref pDauerfristverlaengerung, "Kz23", tempValue1);
            }
            string tempValue2 = tmXmlTaxData.GetTorderelEORData("KZ023_Begruendung");
            if (tempValue2.Length > 0)
            {
                appendSubNode(ref retDocument, ref pDauerfristverlaengerung, "Kz23_Begruendung", tempValue2);
            }
        }
        #endregion
        #endregion
    }
}
