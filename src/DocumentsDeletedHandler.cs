/*
 * Event handler signature that takes a sender and DocumentsDeletedEventArgs.
 */
namespace ZenreNex
{
    public delegate void DocumentsDeletedHandler(object sender, DocumentsDeletedEventArgs e);
}
