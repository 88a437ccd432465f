// Stand-in for the lzip plugin (Elestrago's zip library) and ZipUtil: real unzip with System.IO.Compression.
#pragma warning disable CS8981 // the plugin's own lower-case class name
using System;
using System.IO;
using System.IO.Compression;

public class lzip
{
    // Extracts zipArchive into outPath (created if needed; existing files are overwritten).
    // progress[0] counts the files extracted so far, proc[0] the bytes written so far.
    // Returns 1 on success, -1 if the archive is missing, -2 if it is not a readable zip,
    // -3 if writing failed. FileBuffer and password are not used (no in-memory or encrypted archives).
    public static int decompress_File(string zipArchive, string outPath = null, int[] progress = null, byte[] FileBuffer = null, int[] proc = null, string password = null)
    {
        if (zipArchive == null || !File.Exists(zipArchive)) return -1;
        if (string.IsNullOrEmpty(outPath)) outPath = Path.GetDirectoryName(Path.GetFullPath(zipArchive));
        if (progress != null && progress.Length > 0) progress[0] = 0;
        if (proc != null && proc.Length > 0) proc[0] = 0;
        try
        {
            using (ZipArchive zip = ZipFile.OpenRead(zipArchive))
            {
                ZipUtil.Extract(zip, outPath, progress, proc);
            }
            return 1;
        }
        catch (InvalidDataException)
        {
            return -2;
        }
        catch (IOException)
        {
            return -3;
        }
        catch (UnauthorizedAccessException)
        {
            return -3;
        }
    }
}

public class ZipUtil
{
    // Extracts zipFilePath into location (created if needed; existing files are overwritten).
    public static void Unzip(string zipFilePath, string location)
    {
        using (ZipArchive zip = ZipFile.OpenRead(zipFilePath))
        {
            Extract(zip, location, null, null);
        }
    }

    internal static void Extract(ZipArchive zip, string outDir, int[] files, int[] bytes)
    {
        string root = Path.GetFullPath(outDir);
        Directory.CreateDirectory(root);
        string rootWithSep = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
        foreach (ZipArchiveEntry entry in zip.Entries)
        {
            string target = Path.GetFullPath(Path.Combine(root, entry.FullName.Replace('\\', '/')));
            if (!target.StartsWith(rootWithSep, StringComparison.Ordinal) && target != root)
                throw new IOException("zip entry outside the target folder: " + entry.FullName);
            if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
            {
                Directory.CreateDirectory(target);
                continue;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            using (Stream input = entry.Open())
            using (FileStream output = new FileStream(target, FileMode.Create, FileAccess.Write))
            {
                byte[] buffer = new byte[81920];
                int n;
                while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, n);
                    if (bytes != null && bytes.Length > 0) bytes[0] += n;
                }
            }
            if (files != null && files.Length > 0) files[0]++;
        }
    }
}
