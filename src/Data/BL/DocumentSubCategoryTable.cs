/*
 * SQLite row for one document subcategory, tied to its parent through CategoryID; ID is the
 * auto-increment key that SQLite assigns on insert, distinct from SubCategoryID.
 */
using System;
using SQLite;

namespace ZenreNex.Data.BL
{
    public class DocumentSubCategoryTable
    {
        [PrimaryKey, AutoIncrement]
        public int? ID { get; set; }
        public int CategoryID { get; set; }
        public int SubCategoryID { get; set; }
        public string SubCategoryName { get; set; }
        public DateTime UpdatedDate { get; set; }
        public bool IsDeleted { get; set; }
    }
}
