using System.IO;

/// <summary>
/// File reads that answer null for a missing or unreadable file instead of throwing.
/// </summary>
public static class TeldatiaFile
{
    public static string ReadAllText(string path)
    {
        try
        {
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }
        catch (IOException e)
        {
            TeldatiaDebug.LogWarning(e.Message);
            return null;
        }
    }

    public static byte[] ReadAllBytes(string path)
    {
        try
        {
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }
        catch (IOException e)
        {
            TeldatiaDebug.LogWarning(e.Message);
            return null;
        }
    }
}
