/*
 * Encrypts and decrypts bytes, or UTF-8 text carried as Base64, with Rijndael in CBC mode with
 * zero padding. The 256-bit key is derived from the password and salt by Rfc2898DeriveBytes, and
 * the IV is fixed. Each call derives the key anew, so data round-trips only when both sides use
 * the same password, salt and IV.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Core.CoreUtils
{
    public class DataCipher
    {
        private string _iv;
        private string _salt;
        private string _password;
        
        public DataCipher(string password, string salt, string iv)
        {
            _password = password;
            _salt = salt;
            _iv = iv;
        }

        public string Encrypt(string plainText)
        {
            if (String.IsNullOrEmpty(plainText))
                return "";

            byte[] data = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(Encrypt(data));
        }

        public byte[] Encrypt(byte[] data)
        {
            // The salt's ASCII bytes must number at least eight, as Rfc2898DeriveBytes requires.
            var pdb = new Rfc2898DeriveBytes(_password, Encoding.ASCII.GetBytes(_salt));
            byte[] key = pdb.GetBytes(32);

            RijndaelManaged algorithm = new RijndaelManaged {Mode = CipherMode.CBC, Padding = PaddingMode.Zeros};

            // With the default 128-bit block, the IV's ASCII bytes must number exactly 16.
            var cryptoTransform = algorithm.CreateEncryptor(key, Encoding.ASCII.GetBytes(_iv));

            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, cryptoTransform, CryptoStreamMode.Write))
                {
                    cs.Write(data, 0, data.Length);
                    // Zero padding fills out the last block, so 20 input bytes come out as 32.
                    cs.FlushFinalBlock();
                    ms.Close();

                    return ms.ToArray();
                }
            }
        }

        public string Decrypt(string encryptedText)
        {
            var convertedBytes = Convert.FromBase64String(encryptedText);
            var decrypted = Decrypt(convertedBytes);

            // Strips the zero bytes that padding appended, along with any NUL characters that
            // ended the original text.
            return Encoding.UTF8.GetString(decrypted, 0, decrypted.Length).TrimEnd("\0".ToCharArray());
        }

        public byte[] Decrypt(byte[] data)
        {
            var pdb = new Rfc2898DeriveBytes(_password, Encoding.ASCII.GetBytes(_salt));

            byte[] key = pdb.GetBytes(32);

            RijndaelManaged algorithm = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };

            var cryptoTransform = algorithm.CreateDecryptor(key, Encoding.ASCII.GetBytes(_iv));

            using (MemoryStream ms = new MemoryStream(data))
            {
                using (CryptoStream cs = new CryptoStream(ms, cryptoTransform, CryptoStreamMode.Read))
                {
                    // Zero padding never makes the output longer than the input, so the ciphertext
                    // length is room enough for the plaintext and its padding.
                    var decrypted = new Byte[data.Length];
                    int total = 0, read;
                    while (total < decrypted.Length && (read = cs.Read(decrypted, total, decrypted.Length - total)) > 0)
                        total += read;

                    ms.Close();
                    cs.Close();

                    return decrypted;
                }
            }
        }
    }
}
