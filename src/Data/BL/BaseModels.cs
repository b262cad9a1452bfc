/*
 * Row classes that sqlite-net maps to local tables; CRUDHelper.CreateDatabase creates a table for
 * each of them. Every class keeps its own auto-incremented local ID apart from the identifier that
 * arrives in the server reply, such as AnnouncementID or CategoryId.
 */
using System;
using SQLite;

namespace ZenreNex.Data.BL
{
	public class ErrorCodeTable
	{
		/// <summary>
		/// Local row key, nullable and assigned by SQLite on insert; it is separate from
		/// ErrorCodeID, which comes with the data.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int? ID { get; set; }

		public long ErrorCodeID { get; set; }
		public string ErrorCodes { get; set; }
		public string ErrorCodeDescription { get; set; }
		/// <summary>
		/// CategoryId links a code to an ErrorCodeCategoryTable row with the same CategoryId;
		/// GetErrorCodesByCategory requests codes one category at a time.
		/// </summary>
		public int CategoryId { get; set; }
		public string Category { get; set; }
		/// <summary>
		/// Up to six cause and solution pairs sit in fixed columns, so a code with fewer pairs
		/// leaves the rest unset.
		/// </summary>
		public string Cause1 { get; set; }
		public string Solution1 { get; set; }
		public string Cause2 { get; set; }
		public string Solution2 { get; set; }
		public string Cause3 { get; set; }
		public string Solution3 { get; set; }
		public string Cause4 { get; set; }
		public string Solution4 { get; set; }
		public string Cause5 { get; set; }
		public string Solution5 { get; set; }
		public string Cause6 { get; set; }
		public string Solution6 { get; set; }
		/// <summary>
		/// The deleted flag is a stored column; rows are not removed by it.
		/// </summary>
		public bool IsDeleted { get; set; }
	}

	public class AnnouncementTable
	{
		[PrimaryKey, AutoIncrement]
		public int? ID { get; set; }

		public int AnnouncementID { get; set; }
		public string AnnouncementTitle { get; set; }
		public string AnnouncementPdf { get; set; }
		public string AnnouncementLink { get; set; }
		public string AnnouncementImage { get; set; }
		public DateTime AnnouncementDate { get; set; }
		public DateTime UpdatedDate { get; set; }
		public bool IsDeleted { get; set; }
	}

	public class VideoTable
	{
		[PrimaryKey, AutoIncrement]
		public int? ID { get; set; }

		public int VideoID { get; set; }
		public string VideoTitle { get; set; }
		public string VideoUrl { get; set; }
		public DateTime UpdatedDate { get; set; }
		public bool IsDeleted { get; set; }
	}

	public class ErrorCodeCategoryTable
	{
		[PrimaryKey, AutoIncrement]
		public int? ID { get; set; }

		public int CategoryId { get; set; }
		public string Category { get; set; }
		public bool IsDeleted { get; set; }
	}

    public class HomeMenuTable
    {
        [PrimaryKey, AutoIncrement]
        public int? ID { get; set; }

        public int MenuID { get; set; }
        public string MenuName { get; set; }
        /// <summary>
        /// Count has no deleted flag beside it, unlike the other row classes.
        /// </summary>
        public int Count { get; set; }
    }
}
