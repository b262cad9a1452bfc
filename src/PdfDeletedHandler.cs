/*
 * Event handler signature that takes a sender and PdfDeletedEventArgs.
 */
namespace ZenreNex
{
    public delegate void PdfDeletedHandler(object sender, PdfDeletedEventArgs e);
}
