/*
 * Event handler signature that takes a sender and QRUpdatedEventArgs.
 */
namespace ZenreNex
{
    public delegate void QRUpdatedHandler(object sender, QRUpdatedEventArgs e);
}
