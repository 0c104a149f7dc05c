/*
 * Stores the HTTP proxy settings as an XML-serializable settings object and keeps the proxy
 * password only as AES ciphertext made with RijndaelManaged. The key and IV live in a
 * TmVerwaltungPw object that the constructor fills with built-in default bytes. WriteProxyPasswort
 * encrypts with them and ReadProxyPasswort decrypts with them, so stored ciphertext reads back
 * only under the same key and IV. Setters mark the instance dirty. Mix takes the whole proxy block
 * from whichever of two instances has the proxy switched on, and IsDefaultKey tells whether a key
 * object still equals the built-in defaults.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Torderel.Framework.SettingsModel;
using System.IO;
using Torderel.Framework.PlugInModel;
using System.Security.Cryptography;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Klasse für OptionenProxy Modul
    /// </summary>
    [Serializable]
    [Service(typeof(OptionenProxyUserSettings), AddOnDemand = true)]
    public class OptionenProxyUserSettings : ICloneable, ISettings
    {

        private bool checkHttpProxyVerwenden;
        private string strProxyAdresse;
        private string strProxyPort;
        private string strProxyUser;
        /// <summary>
        /// Holds ciphertext, not text. The getter hands out a copy, while WriteProxyPasswort
        /// returns this array itself.
        /// </summary>
        private byte[] strProxyPasswort;        
        private int versionProxySettings;

        private bool isDirty;        
        /// <summary>
        /// XmlIgnore on the property keeps the key and IV out of the XML. Clone gives the copy this
        /// same object.
        /// </summary>
        private TmVerwaltungPw tmVerwaltungPw;
        /// <summary>
        /// Property für TmVerwaltungsPw (Key und IV)
        /// </summary>
        [XmlIgnore]
        public TmVerwaltungPw TmVerwaltungPw
        {
            get
            {
                return this.tmVerwaltungPw;
            }
            set
            {
                this.tmVerwaltungPw = value;
            }
        }

        /// <summary>
        /// Konstruktor der Klasse OptionenProxyUserSettings
        /// </summary>
        public OptionenProxyUserSettings()
        {
            this.strProxyAdresse = string.Empty;
            this.strProxyPort = string.Empty;
            this.strProxyPasswort = null;
            this.strProxyUser = string.Empty;            
            // The key and IV must be set here because every encrypt and decrypt call reads them
            // from this object. This setter does not touch isDirty, so a new instance starts
            // clean.
            this.TmVerwaltungPw = new TmVerwaltungPw();
            this.TmVerwaltungPw.RijndaelManagedIV = getIV();
            this.TmVerwaltungPw.RijndaelManagedKey = getKey();           

            this.versionProxySettings = 1;
        }
       
        /// <summary>
        /// Ergibt die Vorgabe: Proxy Adresse
        /// </summary>
        public string StrProxyAdresse
        {
            get { return this.strProxyAdresse; }
            set
            {
                this.strProxyAdresse = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Ergibt die Vorgabe: Port
        /// </summary>
        public string StrProxyPort
        {
            get { return this.strProxyPort; }
            set
            {
                this.strProxyPort = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Falls ein Benutzer für den Proxy Server notwendig ist
        /// </summary>
        public string StrProxyUser
        {
            get { return this.strProxyUser; }
            set
            {
                this.strProxyUser = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Falls ein Passwort für den Proxy Server notwendig ist
        /// </summary>
        public byte[] StrProxyPasswort
        {
            get
            {
                if (this.strProxyPasswort != null)
                {
                    // Returns a copy so callers cannot change the stored ciphertext in place. A
                    // missing password stays null.
                    return (byte[])this.strProxyPasswort.Clone();
                }
                return null;
            }
            set
            {
                // Keeps the caller's array reference without copying it. The bytes must be
                // ciphertext made with this instance's key and IV for ReadProxyPasswort to work.
                this.strProxyPasswort = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Hilft bei Updates auf neue Inhalte der Settings und hält kompatibilität für spätere Versionen.
        /// </summary>
        public int VersionProxySettings
        {
            get
            {
                return this.versionProxySettings;
            }

            set
            {
                this.versionProxySettings = value;
                this.isDirty = true;
            }
        }

        /// <summary>
        /// Ergibt die Vorgabe: "HTTP-Proxy verwenden"
        /// </summary>
        public bool CheckHttpProxyVerwenden
        {
            get
            {
                return this.checkHttpProxyVerwenden;
            }

            set
            {
                this.checkHttpProxyVerwenden = value;
                this.isDirty = true;
            }
        }
        /// <summary>
        /// Tests für enthalten
        /// </summary>        
        /// <returns>Wenn Nutzer im gleichen Status ist -> true</returns>
        public override bool Equals(object obj)
        {
            // The key object and isDirty are not part of the comparison.
            OptionenProxyUserSettings other = obj as OptionenProxyUserSettings;

            if (other == this)
            {
                return true;
            }

            if (other == null)
            {
                return false;
            }
            else
            {
                return this.strProxyAdresse == other.strProxyAdresse &&
                       this.strProxyPasswort == other.strProxyPasswort &&
                       this.strProxyUser == other.strProxyUser &&
                       this.strProxyPort == other.strProxyPort &&
                       this.checkHttpProxyVerwenden == other.checkHttpProxyVerwenden &&
                       this.versionProxySettings == other.versionProxySettings;
            }
        }

        /// <summary>
        /// Methode muss rein, wenn Equals()-Methode auch rein ist
        /// </summary>
        /// <returns>Hash</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Erstellt eine tiefe Kopie des Objektes
        /// </summary>
        /// <returns>tiefe Kopie des Objektes</returns>
        public object Clone()
        {
            // The password is read through its getter, so the copy gets its own array while
            // tmVerwaltungPw is the same object. Fields are set directly, so the copy starts with
            // isDirty false.
            return new OptionenProxyUserSettings
            {               
                strProxyAdresse = this.strProxyAdresse,
                strProxyPasswort = this.StrProxyPasswort,
                tmVerwaltungPw = this.tmVerwaltungPw,
                checkHttpProxyVerwenden = this.checkHttpProxyVerwenden,
                strProxyUser = this.strProxyUser,
                strProxyPort = this.strProxyPort,
                versionProxySettings = this.versionProxySettings
            };
        }

        #region ISettings Members

        /// <summary>
        /// Gibt an, ob diese Instanz geändert worden ist
        /// </summary>
        [XmlIgnore]
        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }
            set
            {
                this.isDirty = value;
            }
        }

        /// <summary>
        /// Macht nichts, ist hier nicht notig
        /// </summary>
        public void PrepareSaving()
        {
        }

        #endregion ISettings Members

        /// <summary>
        /// Liest das Passwort für den Proxy Server aus
        /// </summary>
        /// <returns>Passwort</returns>
        public string ReadProxyPasswort()
        {
            // With no password stored the result is null. A CryptographicException while reading
            // also yields null, after a message box has been shown.
            return decryptStringFromBytes_AES(this.strProxyPasswort, this.TmVerwaltungPw.RijndaelManagedKey, this.TmVerwaltungPw.RijndaelManagedIV);
        }

        /// <summary>
        /// schreibt das Passwort für den Proxy Server
        /// </summary>
        public byte[] WriteProxyPasswort(string plaintext)
        {
            // Null or empty text leaves the stored ciphertext unchanged, so this method never
            // removes a password. The return value is the stored array itself and may be null.
            if (!string.IsNullOrEmpty(plaintext))
            {
                this.strProxyPasswort = encryptStringToBytes_AES(plaintext, this.TmVerwaltungPw.RijndaelManagedKey, this.TmVerwaltungPw.RijndaelManagedIV);
                this.isDirty = true;
            }
            return this.strProxyPasswort;
        }

        /// <summary>
        /// Checks all three inputs first, so empty text, key or IV throws ArgumentNullException
        /// before any crypto object is created.
        /// </summary>
        private static byte[] encryptStringToBytes_AES(string plainText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("plainText");
            }
            if (Key == null || Key.Length <= 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (IV == null || IV.Length <= 0)
            {
                throw new ArgumentNullException("IV");
            }
            MemoryStream msEncrypt = null;
            RijndaelManaged aesAlg = null;
            ICryptoTransform encryptor;
            CryptoStream csEncrypt;
            StreamWriter swEncrypt;
            try
            {
                // RijndaelManaged defaults to CBC with PKCS7 padding and 16-byte blocks, so the
                // output is always a whole number of blocks. For example, 5 characters of ASCII
                // text become 5 bytes and pad to one 16-byte block.
                aesAlg = new RijndaelManaged();
                aesAlg.Key = Key;
                aesAlg.IV = IV;
                encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                msEncrypt = new MemoryStream();
                csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
                swEncrypt = new StreamWriter(csEncrypt);
                try
                {
                    // StreamWriter encodes as UTF-8 by default, which matches the default
                    // StreamReader used in decryption.
                    swEncrypt.Write(plainText);
                }
                finally
                {
                    if (swEncrypt != null)
                    {
                        // Disposing the writer also disposes the CryptoStream, which flushes the
                        // final padded block. Reading the MemoryStream before this step would lose
                        // that block.
                        swEncrypt.Dispose();
                    }
                }                
            }
            finally
            {
                if (aesAlg != null)
                {
                    // Clear releases the algorithm's key material even when writing throws.
                    aesAlg.Clear();
                }
            }            
            // Return the encrypted bytes from the memory stream.
            byte[] encrypted = msEncrypt.ToArray();
            // MemoryStream.ToArray still works although the CryptoStream closed that stream when
            // the writer was disposed.
            return encrypted;
        }

        private static string decryptStringFromBytes_AES(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Null ciphertext skips every check and returns null. An empty array throws
            // ArgumentNullException instead.
            string plaintext = null;
            // Declare the string used to hold
            // the decrypted text.            
            if (cipherText != null)
            {
              // Check arguments.
              if (cipherText == null || cipherText.Length <= 0)
              {
                 throw new ArgumentNullException("cipherText");
              }
              if (Key == null || Key.Length <= 0)
              {
                 throw new ArgumentNullException("Key");
              }
              if (IV == null || IV.Length <= 0)
              {
                 throw new ArgumentNullException("IV");
              }

              // Create an RijndaelManaged object
              // with the specified key and IV.
              RijndaelManaged aesAlg = null;
              try
              {
                 aesAlg = new RijndaelManaged();
                 aesAlg.Key = Key;
                 aesAlg.IV = IV;

                 // Create a decrytor to perform the stream transform.
                 ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                 // Create the streams used for decryption.
                 MemoryStream msDecrypt = null;
                 // This MemoryStream reads the caller's array without copying it.
                 msDecrypt = new MemoryStream(cipherText);

                 CryptoStream csDecrypt = null;
                 csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);

                 StreamReader srDecrypt = null;
                 try
                 {
                    // ReadToEnd drives the decryption. Ciphertext made with another key or IV can
                    // fail the padding check here and throw CryptographicException.
                    srDecrypt = new StreamReader(csDecrypt);

                    // Read the decrypted bytes from the decrypting stream
                    // and place them in a string.
                    plaintext = srDecrypt.ReadToEnd();
                 }
                 catch (CryptographicException e)
                 {
                     // The error is shown in a message box and not rethrown, so callers only see a
                     // null result. This ties the method to Windows Forms.
                     System.Windows.Forms.MessageBox.Show(e.Message + Resource.OptionenProxyUserSettings_decryptStringFromBytes_AES__Passwortfehler__Bitte_hinterlegen_Sie_Ihr_Passwort_neu_, 
                         Resource.OptionenProxyUserSettings_decryptStringFromBytes_AES_TM_DÜ_Rechnungswesen, 
                         System.Windows.Forms.MessageBoxButtons.OK, 
                         System.Windows.Forms.MessageBoxIcon.Hand, 
                         System.Windows.Forms.MessageBoxDefaultButton.Button1, 
                         System.Windows.Forms.MessageBoxOptions.RightAlign, 
                         string.Empty);
                 }
                 finally
                 {
                    if (srDecrypt != null)
                    {
                        // Disposing the reader also disposes the CryptoStream and the MemoryStream
                        // beneath it.
                        srDecrypt.Dispose();
                    }                    
                 }                 
              }
              finally
              {
                 if (aesAlg != null)
                 {
                    aesAlg.Clear();
                    aesAlg.Dispose();
                 }
              }
            }
           return plaintext;
        }

        /// <summary>
        /// Builds the built-in default key from a fixed string. The resulting bytes follow the
        /// system default code page through Encoding.Default.
        /// </summary>
        private static byte[] getKey()
        {
            string s = "KEY_PLACEHOLDER_0123456789ABCDEF";
            Encoding enc = Encoding.Default;            
            byte[] byteKey = enc.GetBytes(s);

            return byteKey;
        }

        /// <summary>
        /// Built the same way as getKey, but for the default IV. IsDefaultKey rebuilds both to
        /// compare against.
        /// </summary>
        private static byte[] getIV()
        {
            string s = "IV_PLACEHOLDER_0";
            Encoding enc = Encoding.Default;
            byte[] byteKey = enc.GetBytes(s);

            return byteKey;
        }

        /// <summary>
        /// Both arguments must be non-null. If the user switched the proxy on, the user's block
        /// wins. Otherwise the first argument's block is taken when its proxy is on. With both off,
        /// this instance keeps its own values, and the version is never copied.
        /// </summary>
        internal void Mix(OptionenProxyUserSettings TorderelOptionenProxy, OptionenProxyUserSettings UserOptionenProxy)
        {
            //checkbox von anwender -> anwender überschreibt
            if (UserOptionenProxy.CheckHttpProxyVerwenden)
            {
                this.CheckHttpProxyVerwenden = true;
                this.StrProxyAdresse = UserOptionenProxy.StrProxyAdresse;
                // Copies ciphertext through the getter's copy. It decrypts here only if the source
                // used the same key and IV as this instance.
                this.StrProxyPasswort = UserOptionenProxy.StrProxyPasswort;
                this.StrProxyPort = UserOptionenProxy.StrProxyPort;
                this.StrProxyUser = UserOptionenProxy.StrProxyUser;
                // Returning here keeps the first argument from overriding the user's block.
                return;
            }
            if (TorderelOptionenProxy.CheckHttpProxyVerwenden)
            {
                this.CheckHttpProxyVerwenden = true;
                this.StrProxyAdresse = TorderelOptionenProxy.StrProxyAdresse;
                this.StrProxyPasswort = TorderelOptionenProxy.StrProxyPasswort;
                this.StrProxyPort = TorderelOptionenProxy.StrProxyPort;
                this.StrProxyUser = TorderelOptionenProxy.StrProxyUser;
            }
        }

        /// <summary>
        /// ermittelt, ob der alte Default Key schon verwendet, und danach auszutauschen ist.
        /// </summary>
        /// <param name="newKey">newKey</param>
        /// <returns>Default-Key</returns>
        public static bool IsDefaultKey(TmVerwaltungPw newKey)
        {
            // Starts true, so a null key counts as the default. Each byte comparison is ANDed into
            // the result.
            bool istDefault = true;
            if (newKey != null)
            {
                TmVerwaltungPw oldKey = new TmVerwaltungPw();
                oldKey.RijndaelManagedIV = getIV();
                oldKey.RijndaelManagedKey = getKey();
                // Loops over the new key's array lengths and indexes the default arrays with them.
                // Both arrays must therefore be non-null and no longer than the defaults, and
                // empty arrays leave the result true. For example, an IV that equals the default
                // except in one byte gives false.
                for (int i = 0; i < newKey.RijndaelManagedIV.Length; i++)
                {
                    istDefault = istDefault && newKey.RijndaelManagedIV[i] == oldKey.RijndaelManagedIV[i];
                }
                for (int i = 0; i < newKey.RijndaelManagedKey.Length; i++)
                {
                    istDefault = istDefault && newKey.RijndaelManagedKey[i] == oldKey.RijndaelManagedKey[i];
                }
            }
            return istDefault;
        }
    }

    /// <summary>
    /// Klasse für OptionenProxy Modul
    /// </summary>
    [Serializable]
    [Service(typeof(OptionenProxyEorSettings), AddOnDemand = true)]
    public class OptionenProxyEorSettings : OptionenProxyUserSettings
    {
        /// <summary>
        /// Konstruktor der Klasse OptionenProxyEorSettings
        /// </summary>
        public OptionenProxyEorSettings()
            : base()
        {
        }
        /// <summary>
        /// Konstruktor der Klasse OptionenProxyEorSettings
        /// </summary>
        /// <param name="inputStructure"></param>
        public OptionenProxyEorSettings(OptionenProxyUserSettings inputStructure)
            : base()
            {
                // Copies through the setters, so the new instance starts dirty. The input's
                // TmVerwaltungPw is not copied, so the copied ciphertext is later decrypted with
                // the default key and IV set by the base constructor.
                if (inputStructure != null)
                {
                    this.StrProxyAdresse = inputStructure.StrProxyAdresse;
                    this.StrProxyPasswort = inputStructure.StrProxyPasswort;
                    this.CheckHttpProxyVerwenden = inputStructure.CheckHttpProxyVerwenden;
                    this.StrProxyUser = inputStructure.StrProxyUser;
                    this.StrProxyPort = inputStructure.StrProxyPort;
                    this.VersionProxySettings = inputStructure.VersionProxySettings;
                }
            }
    }
}
