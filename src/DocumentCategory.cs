/*
 * Plain data holder pairing a category name and numeric id with a font size.
 */
namespace ZenreNex
{
    public class DocumentCategory
    {
        public string Category { get; set; }
        public int CategoryId { get; set; }
        public int DocCatFontSize { get; set; }

        public DocumentCategory()
        {

        }
    }
}
