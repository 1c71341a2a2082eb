/*
 * Reads a self-describing encrypted payload from a stream and returns the plain bytes in a
 * MemoryStream rewound to the start. A fixed prefix gives two flags and a masked header, and the
 * header's fields supply the AES IV, either the key or its length, and an optional SHA-256 digest.
 * The rest of the stream is then either AES-decrypted or used as is, depending on the first flag.
 * The second flag chooses gzip or a plain copy into memory. When the header holds a digest,
 * CotrolMDigest checks the output against it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Core.MD.SR
{
    partial class DecryptStream
    {
        public static MemoryStream ReadEncryptedFromStream(Stream fsInput)
        {
            BinaryReader bnReader = new BinaryReader(fsInput);
            AesManaged aesCrypto = new AesManaged();
            // Prefix order: two booleans, a UInt16 header length, the header bytes, then four mask
            // bytes.
            bool compressAfterEncrypt = bnReader.ReadBoolean();
            bool compressBeforeEncrypt = bnReader.ReadBoolean();
            
            int headerLegth = bnReader.ReadUInt16();
            
            byte[] tmpHeader = new byte[headerLegth];
            
            bnReader.Read(tmpHeader, 0, headerLegth);
            
            byte[] intialData = new byte[4];
            
            bnReader.Read(intialData, 0, 4);
            // Each header byte is XORed with mask byte i % 4; for example, header byte 5 uses mask
            // byte 1.
            for (int i = 0; i < headerLegth; i++) tmpHeader[i] = (byte)(tmpHeader[i] ^ intialData[i % 4]);

            BinaryReader rsTemp = new BinaryReader(new MemoryStream(tmpHeader, false));

            // The leading string field is read only to skip past it.
            rsTemp.ReadString();
            
            // This length is that of the expected digest; zero skips the check at the end.
            int noiseLength = rsTemp.ReadInt32();
            
            byte[] randomKeyNoise = new byte[noiseLength];
            
            rsTemp.Read(randomKeyNoise, 0, noiseLength);

            bool useCustomKey = rsTemp.ReadBoolean();
            
            // The IV and key lengths are single bytes, so each is at most 255.
            int ivLength = rsTemp.ReadByte();
            
            byte[] aesIV = new byte[ivLength];
            
            rsTemp.Read(aesIV, 0, ivLength);
            
            aesCrypto.IV = aesIV;

            int keyLength = rsTemp.ReadByte();

            byte[] aesKey = new byte[keyLength];
            
            // Without a custom key, the key is the first keyLength bytes of a SHA-1 hash of the
            // lowercased assembly full name. SHA-1 gives 20 bytes, so a keyLength above 20 makes
            // BlockCopy throw.
            if (useCustomKey)
                rsTemp.Read(aesKey, 0, keyLength);
            else
            {
                Assembly thisAssembly = Assembly.GetExecutingAssembly();
                byte[] salt = Encoding.UTF8.GetBytes(thisAssembly.FullName.ToLowerInvariant());
                Buffer.BlockCopy(new SHA1Managed().ComputeHash(salt), 0, aesKey, 0, keyLength);
            }
            aesCrypto.Key = aesKey;

            MemoryStream msIntermediateOutput = new MemoryStream();

            if (compressAfterEncrypt)
            {
                // The decryptor continues from the current stream position, just after the header,
                // so all the prefix reads above must happen first.
                CryptoStream cryptoStream = new CryptoStream(bnReader.BaseStream, aesCrypto.CreateDecryptor(), CryptoStreamMode.Read);
                try
                {
                    if (compressBeforeEncrypt) GzipStreamDecompress(cryptoStream, msIntermediateOutput);
                    else NoGzipStreamDecompress(cryptoStream, msIntermediateOutput);
                }
                finally
                {
                    if (cryptoStream != null) cryptoStream.Dispose();
                }
            }
            else
            {
                if (compressBeforeEncrypt) GzipStreamDecompress(bnReader.BaseStream, msIntermediateOutput);
                else NoGzipStreamDecompress(bnReader.BaseStream, msIntermediateOutput);
            }

            if (randomKeyNoise.Length > 0)
            {
                // The SHA-256 of the whole output must match the header's digest bytes, or
                // InvalidOperationException is thrown.
                CotrolMDigest(msIntermediateOutput, randomKeyNoise);
            }
            // Copying and hashing both leave the position at the end.
            msIntermediateOutput.Position = 0;
            return msIntermediateOutput;
        }
        
        /// <summary>
        /// Copies in 4096-byte chunks until Read returns 0; it does not decompress.
        /// </summary>
        private static void NoGzipStreamDecompress(Stream baseInput, Stream decompressedOutput)
        {
            byte[] baseBuffer = new byte[4096];
            
            while (true)
            {
                int readSize = baseInput.Read(baseBuffer, 0, baseBuffer.Length);
                if (readSize <= 0) break;
                decompressedOutput.Write(baseBuffer, 0, readSize);
            }
        }
        
        private static void CotrolMDigest(MemoryStream msIntermediateOutput, byte[] randomKeyNoise)
        {
            msIntermediateOutput.Position = 0;
            SHA256Managed shaup = new SHA256Managed();
            byte[] baseNoise = shaup.ComputeHash(msIntermediateOutput);
            // SHA-256 yields 32 bytes, so a stored digest of any other length always fails.
            if (baseNoise.Length != randomKeyNoise.Length) throw new InvalidOperationException();
            for (int i = 0; i < baseNoise.Length; i++)
                if (baseNoise[i] != randomKeyNoise[i])
                    throw new InvalidOperationException();
        }
    }
}
