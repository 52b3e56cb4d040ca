/*
 * Single shared instance that encrypts text to Base64 and back, using a key and IV derived once
 * from a fixed seed string. The constructor hashes the seed with SHA-256 for a 32-byte key and
 * with MD5 for a 16-byte IV, which fit RijndaelManaged's default 128-bit block. Encrypt and
 * Decrypt each build a fresh cipher from those bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace OBMEVAN.Utils
{
    /// <summary>
    /// Rijndael 加密/解密(保存在配置文件中的密码)
    /// </summary>
    public class Rijndael
    {
        private static readonly Rijndael _instance = new Rijndael();
        private readonly byte[] _key;
        private readonly byte[] _iv;

        /// <summary>
        /// Private so every caller goes through Instance and shares one key and IV.
        /// </summary>
        private Rijndael()
        {
            byte[] seed = Encoding.UTF8.GetBytes("OBMEVAN.Access.system login settings");
            using (SHA256 sha = SHA256.Create())
            using (MD5 md5 = MD5.Create())
            {
                _key = sha.ComputeHash(seed);
                _iv = md5.ComputeHash(seed);
            }
        }

        public static Rijndael Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 加密，返回 Base64 文本
        /// </summary>
        public string Encrypt(string text)
        {
            // Null is encrypted like an empty string. Even empty input yields one padded 16-byte
            // block, which is a 24-character Base64 string.
            byte[] data = Encoding.UTF8.GetBytes(text ?? "");
            using (RijndaelManaged rijndael = new RijndaelManaged())
            using (ICryptoTransform encryptor = rijndael.CreateEncryptor(_key, _iv))
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// 解密；输入不是本类加密的文本时抛出异常
        /// </summary>
        public string Decrypt(string text)
        {
            // Input that is not Base64 throws FormatException here. Base64 not made with this key
            // normally fails in TransformFinalBlock with a CryptographicException about padding.
            byte[] data = Convert.FromBase64String(text);
            using (RijndaelManaged rijndael = new RijndaelManaged())
            using (ICryptoTransform decryptor = rijndael.CreateDecryptor(_key, _iv))
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
