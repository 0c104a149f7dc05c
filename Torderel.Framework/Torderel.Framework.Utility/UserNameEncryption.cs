using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Torderel.Framework.Utility
{
    /// <summary>
    /// Turns a login name into a fixed id that can stand in file, folder and setting names without showing the
    /// name: the hexadecimal SHA-256 hash of the upper-case name (and, for the per-client id, of the consultant
    /// and client numbers with it).
    /// </summary>
    public static class UserNameEncryption
    {
        /// <summary>
        /// Gives the id of the login name; the same name (in any case) always gives the same id.
        /// </summary>
        /// <param name="userName">The login name.</param>
        /// <returns>The id: 64 hexadecimal digits.</returns>
        public static string GetEncryptedUserName(string userName)
        {
            return Hash(userName ?? string.Empty);
        }

        /// <summary>
        /// Gives the id of the login name within the data of a consultant's client.
        /// </summary>
        /// <param name="consult">The consultant number.</param>
        /// <param name="client">The client number.</param>
        /// <param name="userName">The login name.</param>
        /// <returns>The id: 64 hexadecimal digits.</returns>
        public static string GetEncryptedUserNameBm(int consult, int client, string userName)
        {
            return Hash(string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}", consult, client, userName ?? string.Empty));
        }

        private static string Hash(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text.ToUpperInvariant()));
                var result = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    result.Append(b.ToString("x2", CultureInfo.InvariantCulture));
                }

                return result.ToString();
            }
        }
    }
}
