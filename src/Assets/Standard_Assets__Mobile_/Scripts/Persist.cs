/*
 * Turns file names into paths under the data folder or the save root, and reads or writes whole
 * text files there. The "PersistJust" methods use the save root directly, while the "Persist" ones
 * put the name under the subfolder named by _profilenum, so the profile has to be set before those
 * calls. Only writes create missing folders. A read of an absent file throws, as File.ReadAllText
 * does.
 */
using System.IO;
using UnityEngine;

// Files of the game: the data folder (Application.dataPath), the save root (Application.persistentDataPath)
// and the current profile's folder under it (_profilenum).
public class Persist
{
    /// <summary>
    /// Profile subfolder. Changing it redirects every later "Persist" read and write: with "2",
    /// "opts.txt" resolves to &lt;save root&gt;/2/opts.txt.
    /// </summary>
    public static string _profilenum = "0";

    public static bool _isExistsFile(string path)
    {
        return File.Exists(path);
    }

    public static string pathForDocumentsFile(string filename)
    {
        return Path.Combine(Application.dataPath, filename);
    }

    public static string readStringFromFile(string filename)
    {
        return File.ReadAllText(pathForDocumentsFile(filename));
    }

    public static string pathForDocumentsFilePersistJust(string filename)
    {
        return Path.Combine(Application.persistentDataPath, filename);
    }

    public static string readStringFromFilePersistJust(string filename)
    {
        return File.ReadAllText(pathForDocumentsFilePersistJust(filename));
    }

    public static void writeStringToFilePersistJust(string str, string filename)
    {
        string path = pathForDocumentsFilePersistJust(filename);
        // Creates any missing folders on the path first, so a new profile's folder need not exist
        // before its first write.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, str);
    }

    public static string pathForDocumentsFilePersist(string filename)
    {
        // The name is joined with '/' before Path.Combine, so the profile folder and file end up
        // as one relative part under the save root.
        return pathForDocumentsFilePersistJust(_profilenum + "/" + filename);
    }

    public static string readStringFromFilePersist(string filename)
    {
        return File.ReadAllText(pathForDocumentsFilePersist(filename));
    }

    public static void writeStringToFilePersist(string str, string filename)
    {
        writeStringToFilePersistJust(str, _profilenum + "/" + filename);
    }
}
