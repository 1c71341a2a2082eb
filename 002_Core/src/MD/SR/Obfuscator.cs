/*
 * Loads an embedded, encrypted string table once and serves its entries by integer key. The
 * StringDictionary static constructor gets the resource name from StringTable.DecodeResourceName
 * with key 0. It then decrypts that resource with DecryptStream and reads consecutive
 * length-prefixed strings into a dictionary, which StringTable.Get looks up.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

namespace Core.MD.SR
{
    class StringTable
    {
        public static string Get(int key)
        {
            // Interning returns one shared instance for each distinct text.
            return String.Intern(StringDictionary.resMan_global.StringsDictionaryVal(key));
        }//getStringObjectValue

        public static string DecodeResourceName(int key)
        {
            char[] tmpChars = "þìÛöë".ToCharArray();
            for (var i = tmpChars.Length - 1; i >= 0; i--)
            {
                // Each char is XORed with 152 and with key; the loop direction does not change the
                // result.
                tmpChars[i] = (char)(tmpChars[i] ^ 152 ^ key);
            }
            return new String(tmpChars);
        }
    }






    delegate string GenerateString(int key);

    sealed class StringDictionary
    {
        private static readonly GenerateString MultiStageLvl_1_key_resMan_global;
        public static readonly StringDictionary resMan_global;
        private Dictionary<int, string> _internal;


        static StringDictionary()
        {
            MultiStageLvl_1_key_resMan_global = new GenerateString(StringTable.DecodeResourceName);

            resMan_global = new StringDictionary(); //create singleton instance
        }//ctr static

        private StringDictionary()
        {
            Stream strReader;
            MemoryStream mStrm;
            long len;
            BinaryReader binReader;
            Assembly thisAssembly;

            thisAssembly = Assembly.GetExecutingAssembly();

            strReader = thisAssembly.GetManifestResourceStream(MultiStageLvl_1_key_resMan_global(0));
            mStrm = SR.DecryptStream.ReadEncryptedFromStream(strReader);
            len = mStrm.Length;
            binReader = new BinaryReader(mStrm);
            _internal = new Dictionary<int, string>();

            // The key is the entry's start offset plus 27, XORed with 22382. The first string at
            // offset 0 gets 27 ^ 22382 = 22389, and each later key depends on the byte lengths of
            // the strings before it.
            while (mStrm.Position < len)
                _internal.Add(((int)mStrm.Position + 27) ^ 22382, binReader.ReadString());
        }

        public string StringsDictionaryVal(int key)
        {
            // An unknown key throws KeyNotFoundException.
            return _internal[key];
        }
    }
}
