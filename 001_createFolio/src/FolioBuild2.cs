using System;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace createFolio
{
    /// <summary>
    /// Zips a folder into a .folio file.
    /// </summary>
    class FolioBuild2
    {
        private const string MIMETYPE = "mimetype";

        /// <summary>
        /// Entries are named relative to the folder with '/'. The mimetype file goes first and
        /// stored, so that a reader finds the media type at a fixed place.
        /// </summary>
        public void CompressZip(string folder, string zipFile)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(zipFile);
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(target)))
            {
                if (File.Exists(root + MIMETYPE))
                {
                    byte[] data = File.ReadAllBytes(root + MIMETYPE);
                    Crc32 crc = new Crc32();
                    crc.Update(data);
                    ZipEntry entry = new ZipEntry(MIMETYPE);
                    entry.CompressionMethod = CompressionMethod.Stored;
                    entry.Size = data.Length;
                    entry.Crc = crc.Value;
                    zip.PutNextEntry(entry);
                    zip.Write(data, 0, data.Length);
                }
                foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                {
                    string name = file.Substring(root.Length).Replace('\\', '/');
                    if (name == MIMETYPE || file == target)
                    {
                        continue;
                    }
                    zip.PutNextEntry(new ZipEntry(name));
                    byte[] data = File.ReadAllBytes(file);
                    zip.Write(data, 0, data.Length);
                }
            }
        }
    }
}
