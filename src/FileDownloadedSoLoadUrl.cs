/*
 * Callback signature that carries a URL to load after a file download.
 */
namespace ZenreNex
{
    public delegate void FileDownloadedSoLoadUrl(string url);
}
