using HtmlAgilityPack;

namespace Mobile.Helpers
{
    public static class HtmlUtilities
    {
        /// <summary>The text of an HTML fragment, entities decoded, with a line break for each br and paragraph.</summary>
        public static string ConvertToPlainText(string html)
        {
            if (string.IsNullOrEmpty(html))
                return html;
            var doc = new HtmlDocument();
            doc.LoadHtml(html.Replace("<br>", "\n").Replace("<br/>", "\n").Replace("<br />", "\n").Replace("</p>", "</p>\n"));
            return HtmlEntity.DeEntitize(doc.DocumentNode.InnerText).Trim();
        }
    }
}
