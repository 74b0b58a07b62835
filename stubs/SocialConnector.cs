// Stand-in for the SocialConnector share plug-in: the phone's share sheet becomes one "share:" line.
using System;
using System.Linq;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl)
        {
            Console.WriteLine("share: " + string.Join(" ", new[] { text, url, textureUrl }.Where(s => !string.IsNullOrEmpty(s))));
        }
    }
}
