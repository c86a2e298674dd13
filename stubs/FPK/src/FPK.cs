// Stand-in for the mail system's package library (FPK), whose package format cannot be had here.
// Here a package is a zip archive: the message's parts at its root, the attached files under "files/".
using System;
using System.IO;
using System.IO.Compression;

public static class FPK
{
    /// <summary>Unpacks the whole package into the folder targetFolder\messageIn.</summary>
    public static void FPKUnpack(string package, string messageIn, string targetFolder)
    {
        _Unpack(package, Path.Combine(targetFolder, messageIn), false);
    }

    /// <summary>Unpacks the attached files of the package into targetFolder\messageIn; returns how many were written.</summary>
    public static int FileUnpack(string package, string targetFolder, string messageIn)
    {
        return _Unpack(package, Path.Combine(targetFolder, messageIn), true);
    }

    static int _Unpack(string package, string folder, bool filesOnly)
    {
        const string filesFolder = "files/";
        int written = 0;
        using (ZipArchive archive = ZipFile.OpenRead(package))
        {
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                string name = entry.FullName.Replace('\\', '/');
                if (name.EndsWith("/"))
                {
                    continue;
                }
                if (filesOnly)
                {
                    if (!name.StartsWith(filesFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    name = name.Substring(filesFolder.Length);
                }
                string target = Path.Combine(folder, name);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                entry.ExtractToFile(target, true);
                written++;
            }
        }
        return written;
    }
}
