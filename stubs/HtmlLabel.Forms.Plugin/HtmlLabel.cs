// Stand-in for the HtmlLabel.Forms.Plugin package: HtmlLabel, a Label that shows HTML text as plain text (tags stripped, entities decoded).
using System.Net;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace LabelHtml.Forms.Plugin.Abstractions
{
    public class HtmlLabel : Label
    {
        // The HTML; the Label underneath shows its plain text.
        public static new readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(HtmlLabel),
            propertyChanged: (b, o, n) => ((Label)b).Text = ToPlainText((string)n));

        public new string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        static readonly Regex LineBreak = new Regex(@"<\s*br\s*/?\s*>|<\s*/\s*(p|div|li|h[1-6]|tr)\s*>", RegexOptions.IgnoreCase);
        static readonly Regex Hidden = new Regex(@"<\s*(script|style)[^>]*>.*?<\s*/\s*\1\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex Tag = new Regex(@"<[^>]*>");
        static readonly Regex Spaces = new Regex(@"[ \t\r\f\v]+");
        static readonly Regex Blank = new Regex(@" *\n *");

        /// <summary>
        /// Links, bold text and other formatting are lost here, unlike the plugin, which renders
        /// the HTML with its styling on the device.
        /// </summary>
        static string ToPlainText(string html)
        {
            if (string.IsNullOrEmpty(html))
                return html;
            var text = Hidden.Replace(html, "");
            text = Spaces.Replace(text.Replace("\n", " "), " ");
            text = Tag.Replace(LineBreak.Replace(text, "\n"), "");
            text = Blank.Replace(WebUtility.HtmlDecode(text).Replace('\u00a0', ' '), "\n");
            return text.Trim();
        }
    }
}
