/*
 * Callback signature that receives an image URL to open.
 */
namespace ZenreNex
{
    public delegate void OpenImage(string url);
}
