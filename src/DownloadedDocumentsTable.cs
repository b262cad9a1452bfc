/*
 * sqlite-net row type for a document record that carries DocumentTable's fields except
 * SubCategoryId, and adds IsUpdated, IsUpdateAvailable and DownloadedDate.
 */
using SQLite;
using System;
namespace ZenreNex
{
    public class DownloadedDocumentsTable
    {
        /// <summary>
        /// ID is nullable and auto-incremented, so SQLite picks it on insert. DocumentID is a
        /// separate stored value.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int? ID { get; set; }
        public long DocumentID { get; set; }
        public string DocumentTitle { get; set; }
        public int CategoryId { get; set; }
        public string Category { get; set; }
        public string DocumentLink { get; set; }
        public string Addedby { get; set; }
        public bool IsUpdated { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        public bool IsUpdateAvailable { get; set; }
        public DateTime DownloadedDate { get; set; }
        public bool IsDeleted { get; set; }
    }
}
