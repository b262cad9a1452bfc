/*
 * Wraps a list of video rows in a single object.
 */
using ZenreNex.Data.BL;
using System.Collections.Generic;
namespace ZenreNex.Data
{
    public class VideoLists
    {
        public List<VideoTable> VideoList { get; set; }
    }
}
