using System.IO;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Unzips downloaded soft-update packages into a folder and reports how far it is, in percent.
/// </summary>
public static class ZipControl
{
    /// <summary>Percent (0-100) of the entries of the current package extracted so far.</summary>
    public static int ExtractZipProgress { get; private set; }

    public static void ExtractZip(string zipPath, string targetFolder)
    {
        ExtractZipProgress = 0;
        using (ZipFile zipFile = new ZipFile(zipPath))
        {
            long count = zipFile.Count;
            long done = 0;
            foreach (ZipEntry entry in zipFile)
            {
                string path = Path.Combine(targetFolder, entry.Name);
                if (entry.IsDirectory)
                {
                    Directory.CreateDirectory(path);
                }
                else if (entry.IsFile)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    using (Stream input = zipFile.GetInputStream(entry))
                    using (FileStream output = File.Create(path))
                    {
                        input.CopyTo(output);
                    }
                }
                done++;
                ExtractZipProgress = (int)(done * 100 / count);
            }
        }
        ExtractZipProgress = 100;
    }
}
