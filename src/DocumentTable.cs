/*
 * Row type for a document record stored through sqlite-net, with an auto-assigned key separate
 * from the DocumentID value and an IsDeleted flag.
 */
using System;
using SQLite;

namespace ZenreNex
{
   public class DocumentTable
    {
        /// <summary>
        /// Nullable key, so SQLite assigns it on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int? ID { get; set; }
        public long DocumentID { get; set; }
        public string DocumentTitle { get; set; }
        public int CategoryId { get; set; }
        public int SubCategoryId { get; set; }
        public string Category { get; set; }
        public string DocumentLink { get; set; }
        public string Addedby { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        public bool IsDeleted { get; set; }
    }
}
