// Stand-in for a news-feed reader (RssFeed): there is no network here, so every feed is empty.
using System.Collections.Generic;

namespace RssFeed
{
    public class RssPost
    {
        public string Title;
        public string Description;
        public string Link;
        public string Image;
    }

    public static class SteamRssFeed
    {
        /// <summary>The posts of the feed at url: none, since nothing is downloaded.</summary>
        public static List<RssPost> GetFeed(string url)
        {
            return new List<RssPost>();
        }
    }
}
