/*
 * Event handler signature that takes a sender and DocumentsUpdatedEventArgs.
 */
namespace ZenreNex
{
    public delegate void DocumentsUpdatedHandler(object sender, DocumentsUpdatedEventArgs e);
}
