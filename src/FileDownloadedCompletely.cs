/*
 * Parameterless callback signature signalling that a file download finished.
 */
namespace ZenreNex
{
    public delegate void FileDownloadedCompletely();
}
