/*
 * Encrypts and decrypts ProxyTarget.Source with DES, reading the key and IV from the target on
 * every call. Encryption turns the text into UTF-8 bytes, writes them through an encrypting
 * CryptoStream and returns Base64. Decryption reverses this, from Base64 back to UTF-8 text. Each
 * Cryptolizer reuses one DESCryptoServiceProvider with its default CBC mode and PKCS7 padding.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace PELVILIA.Config.EncryptProxy
{
    interface CrypotInterface
    {
        String DESEncrypt();
        String DESDecrypt();    
    }

    class Cryptolizer : CrypotInterface
    {        
        ProxyTarget target;
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();

        public Cryptolizer(ProxyTarget target)
        {
            this.target = target;
        }

        public String DESEncrypt()
        {                        
            // Encoding.ASCII gives one byte per character, so the key string must be exactly eight
            // characters or the Key assignment throws.
            byte[] key = Encoding.ASCII.GetBytes(target.InputKey);
            byte[] iv = Encoding.ASCII.GetBytes(target.InputIv);
            byte[] buffer = Encoding.UTF8.GetBytes(target.Source);
            des.Key = key;
            des.IV = iv;
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(buffer, 0, buffer.Length);
                    // FlushFinalBlock writes the padded last block. With PKCS7, a 5-byte input
                    // becomes 8 bytes of ciphertext and 12 Base64 characters, and even an empty
                    // string yields one full block.
                    cs.FlushFinalBlock();
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public String DESDecrypt()
        {            
            byte[] key = Encoding.ASCII.GetBytes(target.InputKey);
            byte[] iv = Encoding.ASCII.GetBytes(target.InputIv);
            byte[] buffer = Convert.FromBase64String(target.Source);
            des.Key = key;
            des.IV = iv;
            // Key and IV are assigned before this check, so a bad key still throws even when the
            // Base64 input decodes to nothing.
            if (buffer.Length == 0)
            {
                return "";
            }
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(buffer, 0, buffer.Length);
                    cs.FlushFinalBlock();
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
        }
    }
}
