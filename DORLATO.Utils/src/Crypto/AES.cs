using System;
using System.Security.Cryptography;
using System.IO;

namespace DORLATO.Utils.Crypto
{
    /// <summary>
    /// AesManaged defaults to CBC mode with PKCS7 padding. With those defaults, 5 ASCII characters
    /// encrypt to 16 bytes and 16 characters encrypt to 32 bytes.
    /// </summary>
    public class AES
    {
        /// <summary>
        /// Encrypt a string using AES algorithm
        /// </summary>
        /// <remarks>
        /// The MSDN article <see href="http://msdn.microsoft.com/en-us/library/system.security.cryptography.aesmanaged%28v=vs.80%29.aspx">AesManaged Class</see>
        /// was used as a reference.
        /// </remarks>
        /// <param name="plainText">The string to be encrypted</param>
        /// <param name="Key">The encryption key</param>
        /// <param name="IV">The Initialisation Vector of the CBC mode</param>
        public static byte[] encryptStringToBytes_AES(string plainText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
            {
                // An empty string is rejected with ArgumentNullException, the same as null.
                throw new ArgumentNullException("plainText");
            }
            if (Key == null || Key.Length <= 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (IV == null || IV.Length <= 0)
            {
                throw new ArgumentNullException("IV");
            }

            MemoryStream msEncrypt = null;
            AesManaged aesAlg = null;
            try
            {
                // Create an AesManaged object with the specified key and IV.
                aesAlg = new AesManaged();
                // The key must be 16, 24 or 32 bytes and the IV must be 16 bytes, otherwise these
                // setters throw.
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for encryption.
                msEncrypt = new MemoryStream();
                // Disposing the CryptoStream writes the final padded block. ToArray must therefore
                // run after both using blocks close, and it still works on the closed
                // MemoryStream.
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    // The StreamWriter encodes as UTF-8, which matches what the StreamReader in
                    // the decrypt method reads back.
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        //Write all data to the stream.
                        swEncrypt.Write(plainText);
                    }
                }
            }
            finally
            {
                // Clear the AesManaged object.
                if (aesAlg != null)
                {
                    // Runs even when encryption throws, so the key material held by aesAlg is
                    // wiped on every path.
                    aesAlg.Clear();
                }
            }

            // Return the encrypted bytes from the memory stream.
            return msEncrypt.ToArray();
        }

        /// <summary>
        /// Decript a ciphered string using AES algorithm
        /// </summary>
        /// <remarks>
        /// The MSDN article <see href="http://msdn.microsoft.com/en-us/library/system.security.cryptography.aesmanaged%28v=vs.80%29.aspx">AesManaged Class</see>
        /// was used as a reference.
        /// </remarks>
        /// <param name="cipherText">The encrypted string to be decrypted</param>
        /// <param name="Key">The encryption key</param>
        /// <param name="IV">The Initialisation Vector of the CBC mode</param>
        public static string decryptStringFromBytes_AES(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length <= 0)
            {
                throw new ArgumentNullException("cipherText");
            }
            if (Key == null || Key.Length <= 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (IV == null || IV.Length <= 0)
            {
                throw new ArgumentNullException("IV");
            }

            // Declare the string used to hold  the decrypted text.
            AesManaged aesAlg = null;
            string plaintext = null;

            try
            {
                // Create an AesManaged object with  specified key and IV.
                aesAlg = new AesManaged();
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    // A wrong key or IV, or altered data, usually surfaces as a
                    // CryptographicException when the padding is checked during the read.
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            //Read the decrypted bytes from the decrypting stream and place them in the string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            finally
            {
                // Clear the AesManaged object.
                if (aesAlg != null)
                {
                    aesAlg.Clear();
                }
            }

            // Never null here. An empty result can only come from a plaintext that decrypted to
            // zero characters.
            return plaintext;
        }
    }
}
