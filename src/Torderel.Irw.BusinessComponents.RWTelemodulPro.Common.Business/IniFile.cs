using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;


namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// Class for Accessing «.ini» Files
    /// </summary>
    public class IniFile
    {
        #region Variable Declarations...

        private string FileName = string.Empty;
        private string CommentCharacters = "#;";
        private string regCommentStr = string.Empty;

        Regex regEntry;
        Regex regCaption;

        List<string> lines = new List<string>();

        #endregion


        #region Constructors...

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public IniFile()
        {
            /**
             * Comments might start with ';' or '#'
             * Multiple characters will be interpreted as luke have more than one way to comment something.
             * Only the first character will be used to comment.
             */
             regCommentStr = "(\\s*["+CommentCharacters+"](?<comment>.*))?" ;
             // An entry is the text before the first '='. The value stops at '=' or a comment
             // character, and the rest goes to the comment group. "a=b=c" does not match at all,
             // so exportToXml skips such lines.
             regEntry = new Regex("^[ \\t]*(?<entry>([^=])+)=(?<value>([^="+CommentCharacters+"])+)"+regCommentStr+"$");
             // A caption must fill the line apart from an optional trailing comment, e.g. "[Net] ;
             // main".
             regCaption = new Regex("^[ \\t]*(\\[(?<caption>([^\\]])+)\\]){1}"+regCommentStr+"$");
        }

        /// <summary>
        /// Constructor with filename as parameter
        /// </summary>
        /// <param name="filename">Filename to load</param>
        public IniFile(string filename) : this()
        {
            if (!File.Exists(filename))
                throw new IOException("File " + filename + "  not found");

            FileName = filename;

            // Encoding.Default is the system ANSI code page. Save writes with the same encoding so
            // the bytes round-trip. TrimEnd drops trailing blanks, so they are not written back.
            using (StreamReader sr = new StreamReader(FileName, Encoding.Default))
            {
                while (!sr.EndOfStream)
                {
                    lines.Add(sr.ReadLine().TrimEnd());
                }
            }//using
        }

        #endregion


        /// <summary>
        /// Save changes to the .ini file
        /// </summary>
        /// <returns>true if successfull</returns>
        public bool Save()
        {
            // An instance from the parameterless constructor has no file until fileName is set.
            if (string.IsNullOrEmpty(FileName))
                return false;

            try
            {
                // false overwrites the whole file with the in-memory lines.
                using (StreamWriter sw = new StreamWriter(FileName, false, Encoding.Default))
                {
                    foreach (string line in lines)
                    {
                        sw.WriteLine(line);
                    }
                }
            }
            catch (IOException ex)
            {
                throw new IOException(Resource.IniFile_Save_Fehler_beim_Schreiben_der_Datei_ + fileName, ex);
            }
            catch
            {
                // This handler keeps no inner exception, so the original error type is lost.
                throw new IOException(Resource.IniFile_Save_Fehler_beim_Schreiben_der_Datei_ + fileName);
            }

            return true;
        }


        #region Properties

        public string fileName
        {
            get { return FileName; }
            set { FileName = value; }
        }

        #endregion

        #region other methods

        public string getDirectory()
        {
            return Path.GetDirectoryName(FileName);
        }

        #endregion

        #region search/get

        #region help

        /// <summary>
        /// search a caption
        /// </summary>
        /// <param name="Caption">the Caption of the captions</param>
        /// <param name="CaseSensitive">true if the search should be case sensitiv</param>
        /// <returns>the line number starts with 0</returns>
        private int SearchCaptionLine(string Caption, bool CaseSensitive)
        {
            // Only a line that is exactly "[Caption]" after trimming counts. A caption line with a
            // trailing comment is not found here, though regCaption accepts it.
            if (!CaseSensitive)
                Caption = Caption.ToLowerInvariant();

            for (int ii = 0; ii < lines.Count; ii++)
            {
                string line = lines[ii].Trim();

                if (string.IsNullOrEmpty(line))
                    continue;

                if (!CaseSensitive)
                    line = line.ToLowerInvariant();

                if (line == "[" + Caption + "]")
                    return ii;
            }

            return -1;
        }

        /// <summary>
        /// search for an entry
        /// </summary>
        /// <param name="Caption">the caption has to start after this</param>
        /// <param name="Entry">the entry you are looking for</param>
        /// <param name="CaseSensitive">true if the search should be case sensitiv</param>
        /// <returns>the line number starts with 0</returns>
        private int SearchEntryLine(string Caption, string Entry, bool CaseSensitive)
        {
            // The caption is always compared case-insensitively, whatever CaseSensitive says.
            Caption = Caption.ToLowerInvariant();

            if (!CaseSensitive)
                Entry = Entry.ToLowerInvariant();

            // The scan covers only the lines after the first matching caption, up to the next line
            // starting with '['.
            int linenumber = SearchCaptionLine(Caption, false);
            if (linenumber < 0)
                return -1;

            // search caption
            for (int ii = linenumber + 1; ii < lines.Count; ii++)
            {
                string line = lines[ii].Trim();
                if (string.IsNullOrEmpty(line))
                    continue;

                if (!CaseSensitive)
                    line = line.ToLowerInvariant();

                // fount a new caption
                if (line.StartsWith("[", StringComparison.OrdinalIgnoreCase))
                    return -1;

                // ignore comments
                if (Regex.IsMatch(line, "^[ \\t]*[" + CommentCharacters + "]"))
                    continue;

                // Entry found
                if (IsEntryLine(line, Entry))
                    return ii;
            }

            return -1;
        }

        /// <summary>
        /// true if the line holds exactly the given entry (followed by '=' or nothing)
        /// </summary>
        private static bool IsEntryLine(string line, string Entry)
        {
            if (!line.StartsWith(Entry, StringComparison.OrdinalIgnoreCase))
                return false;

            string rest = line.Substring(Entry.Length).TrimStart();
            return rest.Length == 0 || rest[0] == '=';
        }

        #endregion

        /// <summary>
        /// comments the the entry defined by caption and entry
        /// </summary>
        /// <param name="Caption">the caption has to start after this</param>
        /// <param name="Entry">the entry you want to comment</param>
        /// <param name="CaseSensitive">true if the search should be case sensitiv</param>
        /// <returns></returns>
        public bool commentValue(string Caption, string Entry, bool CaseSensitive)
        {
            int linenumber = SearchEntryLine(Caption, Entry, CaseSensitive);
            if (linenumber < 0)
                return false;

            // Prefixes the first comment character ('#'). setValue can later strip it again.
            lines[linenumber] = CommentCharacters[0] + lines[linenumber];

            return true;
        }

        /// <summary>
        /// deletes the the entry defined by caption and entry
        /// </summary>
        /// <param name="Caption">the caption has to start after this</param>
        /// <param name="Entry">the entry you want to comment</param>
        /// <param name="CaseSensitive">true if the search should be case sensitiv</param>
        /// <returns></returns>
        public bool deleteValue(string Caption, string Entry, bool CaseSensitive)
        {
            int linenumber = SearchEntryLine(Caption, Entry, CaseSensitive);
            if (linenumber < 0)
                return false;

            // Later lines move up by one, so line numbers found before this call no longer hold.
            lines.RemoveAt(linenumber);

            return true;
        }

        /// <summary>
        /// deliver the value (text after the «=») in the given caption (defined by the entry)
        /// </summary>
        /// <param name="Caption">the caption has to start after this</param>
        /// <param name="Entry">the entry you want to read</param>
        /// <param name="CaseSensitive">true if the search should be case sensitiv</param>
        /// <returns>the text after the «=»</returns>
        public string getValue(string Caption, string Entry, bool CaseSensitive)
        {
            int linenumber = SearchEntryLine(Caption, Entry, CaseSensitive);
            if (linenumber < 0)
                return string.Empty;

            // Everything after the first '=' is returned, including any trailing comment text.
            int pos = lines[linenumber].IndexOf("=", StringComparison.OrdinalIgnoreCase);
            if (pos < 0)
                return string.Empty;

            return lines[linenumber].Substring(pos + 1).Trim();
        }

        /// <summary>
        /// deliver the value of the entry or the default value if it is empty
        /// </summary>
        /// <param name="Caption">the caption has to start after this</param>
        /// <param name="Entry">the entry you want to read</param>
        /// <param name="defValue">the value delivered if the entry is empty</param>
        /// <param name="CaseSensitive">true if the search should be case sensitiv</param>
        /// <returns>the text after the «=» or defValue</returns>
        public string GetString(string Caption, string Entry, string defValue, bool CaseSensitive)
        {
            string value = getValue(Caption, Entry, CaseSensitive);
            // A missing entry and an empty value both yield defValue.
            if (string.IsNullOrEmpty(value))
                value = defValue;

            return value;
        }

        /// <summary>
        /// Deliver the caption and enries as SortedList
        /// </summary>
        /// <param name="Caption">the caption has to start after this</param>
        /// <returns>SortedList with key=enry @value=value</returns>
        public SortedList<string, string> getCaption(string Caption)
        {
            // SortedList orders keys alphabetically, not by file order. Add throws
            // ArgumentException if a key occurs twice in the section.
            SortedList<string, string> deletelist = new SortedList<string, string>();
            bool search = false;

            for (int ii = 0; ii < lines.Count; ii++)
            {
                string line = lines[ii].Trim();

                if (string.IsNullOrEmpty(line))
                    continue;

                // first the caption will be search
                if (!search)
                {
                    // Only the first section with this name is read, because the loop breaks at
                    // the next caption.
                    if (line.ToLowerInvariant() == ("[" + Caption + "]").ToLowerInvariant())
                        search = true;
                }
                else
                {
                    // found the next caption, so exit
                    if (line.StartsWith("[", StringComparison.OrdinalIgnoreCase))
                        break;

                    // ignore comments
                    if (Regex.IsMatch(line, "^[ \\t]*[" + CommentCharacters + "]"))
                        continue;

                    int pos = line.IndexOf("=", StringComparison.OrdinalIgnoreCase);
                    // A line without '=' becomes a key with an empty value.
                    if (pos < 0)
                        deletelist.Add(line, string.Empty);
                    else
                        deletelist.Add(line.Substring(0, pos).Trim(), line.Substring(pos + 1).Trim());
                }
            }

            return deletelist;
        }

        public Collection<string> getAllCaptions()
        {
            Collection<string> names = new Collection<string>();

            for (int ii = 0; ii < lines.Count; ii++)
            {
                // Duplicate captions are listed once per occurrence.
                Match mCap = regCaption.Match(lines[ii]);
                if (mCap.Success)
                    names.Add(mCap.Groups["caption"].Value.Trim());
            }

            return names;
        }

        /// <summary>
        /// Convert ini-File to xml
        /// </summary>
        /// <returns>IXPathNavigable</returns>
        public IXPathNavigable exportToXml()
        {
            XmlDocument doc = new XmlDocument();
            // CreateElement throws XmlException if the file name, a caption or a key is not a
            // valid XML name, e.g. it contains a space or starts with a digit.
            XmlElement Root = doc.CreateElement(Path.GetFileNameWithoutExtension(fileName));
            doc.AppendChild(Root);
            XmlElement CurrentCaptionElement = null;

            for (int ii = 0; ii < lines.Count; ii++)
            {
                Match mEnt = regEntry.Match(lines[ii]);
                // "[a=b]" matches both patterns. The caption test comes first, so such a line
                // counts as a caption.
                Match mCap = regCaption.Match(lines[ii]);

                if (mCap.Success)
                {
                    CurrentCaptionElement = doc.CreateElement(mCap.Groups["caption"].Value.Trim());
                    Root.AppendChild(CurrentCaptionElement);
                }
                else
                {
                    if (mEnt.Success)
                    {
                        XmlElement newElement = doc.CreateElement(mEnt.Groups["entry"].Value.Trim());
                        // The value is stored as text, so '<' and '&' stay characters of it.
                        newElement.InnerText = mEnt.Groups["value"].Value.Trim();

                        // Entries before the first caption go directly under the root.
                        if (CurrentCaptionElement == null) // no caption element defined yet
                            Root.AppendChild(newElement);
                        else
                            CurrentCaptionElement.AppendChild(newElement);
                    }
                }
            }//for Liness i


            return doc;
        }

        #endregion

        #region Struct

        /// <summary>
        /// Writes nSize values as 2*nSize upper-case hex digits plus two checksum digits. pszBuffer
        /// needs at least 2*nSize+2 chars. The checksum is the low byte of the sum: 0x12 and 0xF0
        /// sum to 0x102, giving "12F002".
        /// </summary>
        private static void Struct2String(char[] pValue, char[] pszBuffer, int nSize)
        {
            char[] pszHexDigits = new char[16] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 
                                                 'A', 'B', 'C', 'D', 'E', 'F' };
            int nChecksum = 0;

            Array.Clear(pszBuffer, 0, pszBuffer.Length);

            for (int i = 0; i < nSize; i++)
            {
                nChecksum += pValue[i];
                pszBuffer[2 * i] = pszHexDigits[(pValue[i] & 0xF0) >> 4];
                pszBuffer[2 * i + 1] = pszHexDigits[pValue[i] & 0X0F];
            }
            pszBuffer[nSize * 2] = pszHexDigits[(nChecksum & 0xF0) >> 4];
            pszBuffer[nSize * 2 + 1] = pszHexDigits[nChecksum & 0X0F];
        }//Struct2String

        /// <summary>
        /// Reverses Struct2String. pszBuffer needs 2*nSize+2 chars and pValue at least nSize bytes.
        /// The high nibble comes first, and lower-case digits are accepted.
        /// </summary>
        private static bool String2Struct(string pszBuffer, byte[] pValue, int nSize)
        {
            int nChecksum = 0;
            char cChecksum = '\0';
            bool bLoHalf = false;
            int len = nSize * 2;
            char c = '\0';
            int tmp = 0;

            // pValue is zeroed first. On a non-hex digit it returns false, leaving partly filled
            // bytes that GetStruct clears.
            Array.Clear(pValue, 0, pValue.Length);

            for (int i = 0; i < len; i++)
            {
                c = pszBuffer[i];
                if (!IsHexDigit(c))
                {
                    return false;
                }
                tmp = GetNumVal(c);
                if (bLoHalf)
                {
                    pValue[i / 2] |= Convert.ToByte(tmp);
                    nChecksum += pValue[i / 2];
                    bLoHalf = false;
                }
                else
                {
                    pValue[i / 2] = Convert.ToByte(tmp << 4);
                    bLoHalf = true;
                }
            }//for i
            c = pszBuffer[len];
            if (!IsHexDigit(c))
            {
                return false;
            }
            cChecksum = Convert.ToChar(GetNumVal(c) << 4);
            c = pszBuffer[len + 1];
            if (!IsHexDigit(c))
            {
                return false;
            }
            cChecksum |= Convert.ToChar(GetNumVal(c));
            // Only the low byte of the sum is compared: "12F002" gives 0x102 & 0xFF = 0x02, which
            // matches.
            nChecksum = nChecksum & 0xFF;
            return (cChecksum == nChecksum);
        }//string2Struct

        private static bool IsHexDigit(char cVal)
        {
            if ('0' <= cVal && cVal <= '9')
                return true;
            if ('A' <= cVal && cVal <= 'F')
                return true;
            if ('a' <= cVal && cVal <= 'f')
                return true;

            return false;
        }//IsHexDigit

        /// <summary>
        /// Valid only for characters IsHexDigit accepts.
        /// </summary>
        private static int GetNumVal(char cVal)
        {
            int nVal = 0;
            if (char.IsDigit(cVal))
                nVal = cVal - '0';
            else
            {
                if (char.IsUpper(cVal))
                    nVal = cVal - 'A' + 10;
                else
                    nVal = cVal - 'a' + 10;
            }
            return nVal;
        }//GetNumVal

        /// <summary>
        /// Retrieve struct
        /// </summary>
        /// <param name="pszSectionName"></param>
        /// <param name="pszKeyName"></param>
        /// <param name="pValue"></param>
        /// <param name="nSize"></param>
        /// <returns></returns>
        public bool GetStruct(string pszSectionName, string pszKeyName, Byte[] pValue, int nSize)
        {
            bool bReturn = false;
            // If any argument check fails, pValue is left untouched and false is returned.
            if ((pszSectionName != null) && (pszKeyName != null) && (pValue != null) && (pszSectionName.Length > 0) && (pValue.Length > 0) && (nSize > 0) && (pszKeyName.Length > 0))
            {
                string sValue = getValue(pszSectionName, pszKeyName, false);
                // The length must be exact. For nSize 2 the value needs 6 characters: 4 data
                // digits and 2 checksum digits.
                if ((sValue.Length > 0) && ((nSize * 2 + 2) == (sValue.Length)) && (sValue.Length > 0))
                {
                    bReturn = String2Struct(sValue, pValue, nSize);
                }
                if (bReturn == false)
                {
                    // Zeroed on any failure, so the caller never sees partly decoded bytes.
                    Array.Clear(pValue, 0, pValue.Length);
                }
            }
            return bReturn;
        }//GetStruct

        #endregion

        #region Modifizierungsteil
        /// <summary>
        /// Setzt einen bestehenden Schlüssel in einer Sektion innerhalb einer .INI-Datei
        /// </summary>
        /// <param name="Caption">der Sektionsname</param>
        /// <param name="Entry">der Schlüsselname</param>
        /// <param name="Value">der Streng, der gesetzt werden soll</param>
        /// <param name="CaseSensitive">Setzt Case-Sensitivitiy ein/aus</param>
        /// <returns>Boolean</returns>
        public bool setValue(string Caption, string Entry, string Value, bool CaseSensitive)
        {
            if (Caption == null || Entry == null)
                return true;

            if (Value == null)
                return true;

            Caption = Caption.ToLowerInvariant();

            if (!CaseSensitive)
                Entry = Entry.ToLowerInvariant();

            int firstComment = -1;  // first comment in this caption
            // A missing caption is appended at the end of the file together with the entry.
            int linenumberCaption = SearchCaptionLine(Caption, false);

            // caption not found
            if (linenumberCaption < 0)
            {
                lines.Add("[" + Caption + "]");
                // entry also not found: add both
                lines.Add(Entry + "=" + Value);
                return true;
            }

            // caption found
            int linenumberEntry = SearchEntryLine(Caption, Entry, CaseSensitive);

            // search an entry
            for (int ii = linenumberCaption + 1; ii < lines.Count; ii++)
            {
                string line = lines[ii].Trim();

                if (!CaseSensitive) // all lower
                    line = line.ToLowerInvariant();

                if (string.IsNullOrEmpty(line)) // ignore empty lines
                    continue;

                // next caption reached, so the entry is not found, add it
                if (line.StartsWith("[", StringComparison.OrdinalIgnoreCase))
                {
                    // Blank lines were skipped, so the new entry lands directly above the next
                    // caption, after any blank lines.
                    lines.Insert(ii, Entry + "=" + Value);
                    return true;
                }

                // search for a commented entry
                if (linenumberEntry < 0 && Regex.IsMatch(line, "^[ \\t]*[" + CommentCharacters + "]"))
                {
                    // Only one comment character is removed. "##key=v" leaves "#key=v".
                    string commentEntry = line.Substring(1).Trim();
                    // is it the right entry
                    if (IsEntryLine(commentEntry, Entry))
                    {
                        int pos = commentEntry.IndexOf("=", StringComparison.OrdinalIgnoreCase);
                        // Wert stimmt ebenfalls überein:
                        if ((pos > 0) && (Value == commentEntry.Substring(pos + 1).Trim()))
                        {
                            // A commented entry with the same value is uncommented instead of
                            // adding a second line.
                            lines[ii] = commentEntry;
                            return true;
                        }
                        // Overwritten on each matching commented line, so the new entry follows
                        // the last one.
                        firstComment = ii;
                    }
                    continue;
                }
                
                if (IsEntryLine(line, Entry))
                {// Entry found -> exit
                    // Replaces the whole line, dropping any trailing comment. When CaseSensitive
                    // is false, the key is written in lower case.
                    lines[ii] = Entry + "=" + Value;
                    return true;
                }
            }//for Liness i

            // new entry
            if (firstComment > 0)
                lines.Insert(firstComment + 1, Entry + "=" + Value);
            else
                lines.Insert(linenumberCaption + 1, Entry + "=" + Value);

            return true;
        }
        #endregion

    }
}
