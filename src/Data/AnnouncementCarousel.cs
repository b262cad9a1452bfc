/*
 * Holds one announcement item's url, text, date and descriptions as plain strings, all set through
 * the constructor.
 */
namespace ZenreNex.Data
{
   public class AnnouncementCarousel
    {
        public string url { get; set; }
        public string announcement { get; set; }
        public string date { get; set; }
        public string descriptions { get; set; }
        public AnnouncementCarousel(string url,string announcement,string date,string descriptions)
        {
            this.url = url;
            this.announcement = announcement;
            this.date = date;
            this.descriptions = descriptions;
        }
    }
}
