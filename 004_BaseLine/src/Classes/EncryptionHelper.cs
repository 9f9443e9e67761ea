using System;
using System.Security.Cryptography;
using System.Text;

namespace BaseLine.Classes
{
    /// <summary>
    /// AES encryption of a text with a key and IV derived from a secret: the same text and secret always give the same result.
    /// </summary>
    public static class EncryptionHelper
    {
        public static string EncryptStringAES(string plainText, string sharedSecret)
        {
            using (var cheie = new Rfc2898DeriveBytes(sharedSecret, Encoding.UTF8.GetBytes(sharedSecret + "salt"), 1000))
            using (var aes = Aes.Create())
            {
                aes.Key = cheie.GetBytes(32);
                aes.IV = cheie.GetBytes(16);
                using (var encryptor = aes.CreateEncryptor())
                {
                    byte[] text = Encoding.UTF8.GetBytes(plainText);
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(text, 0, text.Length));
                }
            }
        }
    }
}
