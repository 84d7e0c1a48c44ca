/*
 * Encrypts text to Base64 and back with AES in CBC mode and PKCS7 padding, taking the key and IV
 * as UTF-8 text. Both directions build their cipher through Create. DecryptFromString always uses
 * the built-in key and IV, so it can read only output of EncryptToString called with null key and
 * iv.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SGTSC.Common
{
    /// <summary>
    /// AES (CBC, PKCS7) 加解密，结果为 Base64 字符串；key/iv 为空时使用系统内置密钥。
    /// </summary>
    public static class AESUtilX
    {
        private const string DefaultKey = "SGTSC#Sczj@2019!Kx7#Pq2$Lm9&Wt4z";
        private const string DefaultIV = "Sgtsc$Iv#2019!Ab";

        public static string EncryptToString(string text, string key, string iv)
        {
            using (Aes aes = Create(key, iv))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string DecryptFromString(string text)
        {
            using (Aes aes = Create(null, null))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static Aes Create(string key, string iv)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            // Only null falls back to the built-in values. The key must encode to 16, 24 or 32
            // UTF-8 bytes and the iv to 16, or the Aes setter throws.
            aes.Key = Encoding.UTF8.GetBytes(key ?? DefaultKey);
            aes.IV = Encoding.UTF8.GetBytes(iv ?? DefaultIV);
            return aes;
        }
    }
}
