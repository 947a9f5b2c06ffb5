/*
 * Strips every img element from an HTML fragment with HtmlAgilityPack and returns the remaining
 * markup.
 */
using HtmlAgilityPack;
using System.Collections.Generic;

namespace Mobile.Helpers
{
    public static class HtMLParser
    {
        public static string RemoveAllImageNodes(string html)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(html);

            HtmlNodeCollection imgs = doc.DocumentNode.SelectNodes("//img");
            doc.OptionFixNestedTags = true;
            // SelectNodes gives null rather than an empty collection when nothing matches, so HTML
            // without images skips the loop.
            if (imgs != null)
            {
                foreach (HtmlNode item in imgs)
                {
                    item.Remove();
                }
            }
            return doc.DocumentNode.OuterHtml;
        }

    }
}
