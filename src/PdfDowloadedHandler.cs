/*
 * Event handler signature that takes a sender and PdfDowloadedEventArgs.
 */
namespace ZenreNex
{
    public delegate void PdfDowloadedHandler(object sender, PdfDowloadedEventArgs e);
}
