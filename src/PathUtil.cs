/// <summary>
/// Resources paths are given without their extension.
/// </summary>
public static class PathUtil
{
    /// <summary>
    /// Drops the extension of the last path element: "scenario/start.ks" gives "scenario/start".
    /// A dot in a folder name is kept.
    /// </summary>
    public static string WithoutExtention(string path)
    {
        int dot = path.LastIndexOf('.');
        if (dot < 0 || dot < path.LastIndexOf('/'))
        {
            return path;
        }
        return path.Substring(0, dot);
    }
}
