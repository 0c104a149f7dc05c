using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// AES (Rijndael, 128-bit blocks) encryption behind the «.eor» case files and the encrypted
    /// entries of the old settings files. A case is stored as its XML serialisation, encrypted in
    /// CBC mode with PKCS7 padding; settings entries are fixed-length blocks without padding.
    /// </summary>
    public class AesCrypt
    {
        #region Variable Declarations...

        /// <summary>
        /// The product's own key is not part of the sources; like the default key of
        /// OptionenProxyUserSettings this placeholder stands in its place (32 bytes, AES-256).
        /// </summary>
        private const string KeyPlaceholder = "KEY_PLACEHOLDER_0123456789ABCDEF";

        /// <summary>
        /// Placeholder for the product's initialisation vector (16 bytes, one block).
        /// </summary>
        private const string IVPlaceholder = "IV_PLACEHOLDER_0";

        private readonly byte[] key;
        private readonly byte[] iv;

        #endregion

        #region Constructors...

        /// <summary>
        /// Creates the crypt object with the program's key and initialisation vector.
        /// </summary>
        public AesCrypt()
        {
            this.key = Encoding.ASCII.GetBytes(KeyPlaceholder);
            this.iv = Encoding.ASCII.GetBytes(IVPlaceholder);
        }

        #endregion

        #region Public Methods...

        /// <summary>
        /// Writes the document encrypted to the file (an «.xml» file gets it plain); an existing file is overwritten.
        /// </summary>
        /// <param name="filename">The «.eor» (or «.xml») file to write.</param>
        /// <param name="document">The case document.</param>
        public void WriteDom2File(string filename, IXPathNavigable document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            byte[] plain;
            using (MemoryStream xmlStream = new MemoryStream())
            {
                XmlDocument xmlDocument = document as XmlDocument;
                if (xmlDocument != null)
                {
                    xmlDocument.Save(xmlStream);
                }
                else
                {
                    using (XmlWriter writer = XmlWriter.Create(xmlStream))
                    {
                        document.CreateNavigator().WriteSubtree(writer);
                    }
                }
                plain = xmlStream.ToArray();
            }

            // A case kept as an .xml file (a decrypted one) stays plain XML; every other case file is encrypted.
            if (string.Equals(Path.GetExtension(filename), ".xml", StringComparison.OrdinalIgnoreCase))
            {
                File.WriteAllBytes(filename, plain);
                return;
            }

            using (Rijndael aes = this.CreateAlgorithm(PaddingMode.PKCS7))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                File.WriteAllBytes(filename, encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// Reads and decrypts a file written by <see cref="WriteDom2File"/>.
        /// </summary>
        /// <param name="filename">The «.eor» file to read.</param>
        /// <returns>The case as <see cref="XmlDocument"/>.</returns>
        /// <exception cref="CryptographicException">The file is not an encrypted case.</exception>
        public IXPathNavigable ReadDomFromFile(string filename)
        {
            byte[] cipher = File.ReadAllBytes(filename);
            byte[] plain;
            using (Rijndael aes = this.CreateAlgorithm(PaddingMode.PKCS7))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                plain = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
            }

            XmlDocument document = new XmlDocument();
            using (MemoryStream xmlStream = new MemoryStream(plain))
            {
                document.Load(xmlStream);
            }
            return document;
        }

        /// <summary>
        /// Decrypts the first <paramref name="length"/> bytes of a fixed-length entry (whole
        /// blocks, no padding). <paramref name="output"/> receives the clear bytes; it is
        /// replaced by a new array when it is null or too short.
        /// </summary>
        /// <param name="input">The encrypted entry.</param>
        /// <param name="length">The number of bytes to decrypt.</param>
        /// <param name="output">Receives the clear bytes.</param>
        /// <param name="outputLength">Receives the number of clear bytes.</param>
        public void Decrypt(byte[] input, int length, ref byte[] output, ref int outputLength)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            int blockBytes = Math.Min(length, input.Length);
            blockBytes -= blockBytes % 16;
            byte[] plain;
            using (Rijndael aes = this.CreateAlgorithm(PaddingMode.None))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                plain = decryptor.TransformFinalBlock(input, 0, blockBytes);
            }

            if (output == null || output.Length < length)
            {
                output = new byte[length];
            }
            Array.Copy(plain, output, plain.Length);
            outputLength = plain.Length;
        }

        /// <summary>
        /// Turns bytes into a string, one character per byte (Latin-1), so that positions in the
        /// string equal positions in the array.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The string.</returns>
        public static string ByteArrayToString(byte[] bytes)
        {
            if (bytes == null)
            {
                return string.Empty;
            }

            char[] chars = new char[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
            {
                chars[i] = (char)bytes[i];
            }
            return new string(chars);
        }

        #endregion

        #region Private Methods...

        private Rijndael CreateAlgorithm(PaddingMode padding)
        {
            Rijndael aes = Rijndael.Create();
            aes.BlockSize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = padding;
            aes.Key = this.key;
            aes.IV = this.iv;
            return aes;
        }

        #endregion
    }
}
