/*
 * Holds a set of integer counts, one per kind of stored content: error codes and their categories,
 * documents with categories and subcategories, announcements, one and two column items, videos and
 * quick references.
 */
using ZenreNex.Data.BL;
using ZenreNex.Data;

namespace ZenreNex.Data.BL
{
    public class DataCount
    {
		public int ErrocodeCount { get; set; }
		public int ErrorCodeCategoryCount { get; set; }

		public int DocumentsCount { get; set; }
		public int DocumentsCategoriesCount { get; set; }
		public int DocumentsSubCategoriesCount { get; set; }

		public int AnnouncementCount { get; set; }

        public int OneColumnCount { get; set; }
        public int TwoColumnCount { get; set; }
        public int VideoCount { get; set; }

		public int QuickReferenceDocCount { get; set; }
		public int QuickReferenceCategoryCount { get; set; }
    }
}
