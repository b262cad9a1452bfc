/*
 * SQLite row for one document category; ID is the auto-increment primary key that SQLite assigns
 * on insert, and it is separate from the CategoryID value the caller sets.
 */
using System;
using System.ComponentModel;
using SQLite;

namespace ZenreNex.Data.BL
{
    public class DocumentCategoryTable
    {
        [PrimaryKey, AutoIncrement]
        public int? ID { get; set; }
        public int CategoryID { get; set; }
        public string Category { get; set; }
        public DateTime UpdatedDate { get; set; }
        public bool IsDeleted { get; set; }
    }
}
