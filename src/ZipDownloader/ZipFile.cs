/*
 * Extracts a zip archive held in memory into a folder, replacing files already there.
 */
using System.IO;
using System.IO.Compression;

namespace ZipDownloader
{
    public static class ZipFile
    {
        public static void UnZip(string destinationFolder, byte[] zip)
        {
            Directory.CreateDirectory(destinationFolder);
            using (ZipArchive archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read))
            {
                archive.ExtractToDirectory(destinationFolder, true);
            }
        }
    }
}
