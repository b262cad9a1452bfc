/*
 * Platform contract that supplies folder paths for documents, images, temporary documents and
 * logs.
 */
namespace ZenreNex
{
    public interface IFileManager
    {
        string GetDocumentsFolder();
        string GetImagesFolder();
        string GetTempDocumentsFolder();
        string GetLoggerFolder();
    }
}
