namespace ZenreNex
{
    /// <summary>
    /// File download failed
    /// </summary>
    public delegate void FileNotDownloaded(string msg);
}
