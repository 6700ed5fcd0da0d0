/*
 * Hashes the UTF-8 bytes of text with SHA-1 and returns the 20-byte digest as 40 uppercase hex
 * characters with no separators. One static hasher is reused and reset on each call.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ElmeNex.Core.Network.Downloader.Utils
{
    class Helper
    {
        public Helper() { }

        static SHA1Managed m_sha = new SHA1Managed();
        static UTF8Encoding m_ue = new UTF8Encoding();

        public static string ComputeHash(string text)
        {
            m_sha.Initialize();
            byte[] bytes = m_ue.GetBytes(text);

            m_sha.ComputeHash(bytes);
            return BitConverter.ToString(m_sha.Hash).Replace("-", string.Empty);

        }
    }
}
