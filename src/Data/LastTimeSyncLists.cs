/*
 * Groups one list per table type so a single object can carry announcements, documents, error
 * codes, videos, quick-reference categories and document categories. Any list is null unless set.
 */
using System.Collections.Generic;
using ZenreNex.Data.BL;
namespace ZenreNex.Data
{
    public class LastTimeSyncLists
    {
        public List<AnnouncementTable> AnnouncementList { get; set; }
        public List<DocumentTable> DocumentList { get; set; }
        public List<ErrorCodeTable> ErrorCodeList { get; set; }
        public List<VideoTable> VideoList { get; set; }
        public List<QRCategoryTable> QuickreferenceList { get; set; }
        public List<ErrorCodeCategoryTable> ErrorCodeCategoryList { get; set; }
        public List<DocumentCategoryTable> DocumentCategoryList { get; set; }
        public List<DocumentSubCategoryTable> DocumentSubCategoryList { get; set; }
    }
}
