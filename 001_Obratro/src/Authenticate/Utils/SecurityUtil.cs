using System;
using System.Security.Cryptography;
using System.Text;
using Windows.Security.Cryptography;
using Windows.Security.Cryptography.Core;
using Windows.Storage.Streams;

namespace Authenticate.Utils
{
    public class SecurityUtil
    {
        /// <summary>
        /// 随机生成字符
        /// </summary>
        /// <param name="length">字符串长度</param>
        /// <returns></returns>
        public static string randomDataBase64url(uint length)
        {
            // length counts random bytes, not output characters. For example, 32 bytes encode to
            // 43 characters once padding is stripped.
            return base64urlencodeNoPadding(CryptographicBuffer.GenerateRandom(length));
        }
        /// <summary>
        /// 256加密
        /// </summary>
        /// <param name="inputStirng"></param>
        /// <returns></returns>
        public static IBuffer sha256(string inputStirng)
        {
            HashAlgorithmProvider sha = HashAlgorithmProvider.OpenAlgorithm("SHA256");
            IBuffer buffUtf8Msg = CryptographicBuffer.ConvertStringToBinary(inputStirng, BinaryStringEncoding.Utf8);
            IBuffer buffHash = sha.HashData(buffUtf8Msg);

            // SHA-256 always yields 32 bytes, so any other length stops here with an exception.
            if (buffHash.Length != sha.HashLength)
            {
                throw new Exception("哈希算法错误");
            }
            return buffHash;
        }

        /// <summary>
        /// 随机字符替换字符组
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static string base64urlencodeNoPadding(IBuffer buffer)
        {
            // Produces base64url without padding, for example one byte gives "xx==" and then "xx".
            // This is the form used where '+', '/' and '=' are not allowed.
            string base64 = CryptographicBuffer.EncodeToBase64String(buffer);

            //  Converts base64 to base64url.
            base64 = base64.Replace("+", "-");
            base64 = base64.Replace("/", "_");

            //  Strips padding.
            base64 = base64.Replace("=", "");

            return base64;
        }


        /// <summary>
        /// MD5url加密
        /// </summary>
        /// <param name="str">需要加密的值</param>
        /// <returns></returns>
        public static string md5UrlEncode(string str)
        {
            byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(str);
            MD5 md5 = MD5.Create();
            byte[] outBytes = md5.ComputeHash(inputBytes);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < outBytes.Length; i++)
            {
                // Two lowercase hex digits per byte, so the 16-byte MD5 becomes 32 characters.
                sb.Append(outBytes[i].ToString("x2"));
            }
            return sb.ToString();
        }


        /// <summary>
        /// 加密URL
        /// </summary>
        /// <param name="plainText"></param>
        /// <returns></returns>
        public static string Base64UrlEncode(string plainText)
        {
            var btArray = System.Text.Encoding.UTF8.GetBytes(plainText);
            var base64 = Convert.ToBase64String(btArray);
            return base64.Replace('+', '-').Replace('/', '_').Replace("=", "");
        }
        /// <summary>
        /// 解密URL
        /// </summary>
        /// <param name="decodeUrl"></param>
        /// <returns></returns>
        public static string Base64UrlDencode(string decodeUrl)
        {
            var base64 = decodeUrl.Replace('-', '+').Replace('_', '/');
            // Restores the padding that Base64UrlEncode strips. Length 10 gives 10 % 4 = 2, so two
            // '=' are added. Length 12 gives 4, so nothing is added. Length 13 needs 3, which is
            // not valid base64, so FromBase64String throws FormatException.
            var pending = 4 - base64.Length % 4;
            base64 = (pending != 4) ? (base64 += new string('=', pending)) : base64;
            var btArray = Convert.FromBase64String(base64);
            var plainText = System.Text.Encoding.UTF8.GetString(btArray);
            return plainText;
        }

    }
}
