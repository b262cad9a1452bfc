/*
 * Wraps a list of announcement rows in a single object.
 */
using System.Collections.Generic;
using ZenreNex.Data.BL;
namespace ZenreNex.Data
{
    public class AnnouncementLists
    {
        public List<AnnouncementTable> AnnouncementList { get; set; }
    }
}
