/*
 * XORs each UTF-16 char with key, so calling EncryptDecrypt on its own output with the same key
 * returns the input. key is a public mutable static shared by every caller.
 */
using UnityEngine;
using System.Text;

namespace SimpleXOREncryption
{
    public static class EncryptorDecryptor
    {
        public static int key = 129;

        public static string EncryptDecrypt(string textToEncrypt)
        {
            StringBuilder inSb = new StringBuilder(textToEncrypt);
            StringBuilder outSb = new StringBuilder(textToEncrypt.Length);
            char c;
            for (int i = 0; i < textToEncrypt.Length; i++)
            {
                c = inSb[i];
                c = (char)(c ^ key);
                outSb.Append(c);
            }
            return outSb.ToString();
        }
    }
}
