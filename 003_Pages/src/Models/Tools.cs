using System;
using System.Security.Cryptography;
using System.Text;

namespace rallaLio
{
    public static class Tools
    {
        /// <summary>
        /// The SHA-256 of the text and salt, in hexadecimal: a stable id for a text
        /// </summary>
        public static string HashPassword(string text, string salt)
            => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes((text ?? string.Empty) + salt)));
    }
}
