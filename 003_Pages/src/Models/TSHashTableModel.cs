using System;
using System.Security.Cryptography;
using System.Text;

namespace rallaLio.Models
{
    /// <summary>
    /// The key of a page that TableReader keeps: the hash of its user and address
    /// </summary>
    public class TSHashTableModel
    {
        public String Hash { get; }

        public String Text { get; }

        public TSHashTableModel(String hash, String text)
        {
            Hash = hash;
            Text = text;
        }

        public static String GetHash(String userId, String text)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(userId + text)));
        }
    }
}
