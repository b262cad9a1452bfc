namespace ZenreNex
{
    /// <summary>
    /// File download progress
    /// </summary>
    public delegate void FileDownloadingProgress(float percentage);
}
