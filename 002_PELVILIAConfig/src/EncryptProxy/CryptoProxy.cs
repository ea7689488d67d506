/*
 * ProxyTarget holds the text to transform and the DES key and IV strings. CryptoPorxy exposes
 * encrypt and decrypt by forwarding each call to a Cryptolizer built around the same target.
 * Because the target object itself is kept, changes to Source, InputKey or InputIv made after
 * construction are used by the next call.
 */
using System;

namespace PELVILIA.Config.EncryptProxy
{
    public class ProxyTarget
    {
        private String source;
        public String Source
        {
            set
            {
                source = value;
            }

            get
            {
                return source;
            }
        }

        /// <summary>
        /// Both defaults are eight characters, which as ASCII give the eight bytes DES needs for a
        /// key and an IV.
        /// </summary>
        private String inputKey = "KEY_8CHR";
        public String InputKey
        {
            set
            {
                inputKey = value;
            }

            get
            {
                return inputKey;
            }
        }

        private String inputIv = "IV_8CHAR";
        public String InputIv
        {
            set
            {
                inputIv = value;
            }

            get
            {
                return inputIv;
            }
        }    
    }

    public class CryptoPorxy : CrypotInterface
    {
        Cryptolizer crypter;

        public CryptoPorxy(ProxyTarget target)
        {
            crypter = new Cryptolizer(target);                
        }

        public String DESEncrypt()
        {
            return crypter.DESEncrypt();
        }

        public String DESDecrypt()
        {
            return crypter.DESDecrypt();
        }        
    }
}
