// Stand-in for the notice text converter (Utils.Html2UnityRich): a notice body's HTML as Unity rich text: bold, italic, underline and strike-through in Unity's tags, a colour from a span's style or a font's color as <color>, line and paragraph breaks as new lines, Unity's own color and size tags kept, other tags dropped, entities decoded.
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Utils
{
    public static class Html2UnityRich
    {
        static readonly Regex s_Tag = new Regex(@"<(/?)([a-zA-Z][a-zA-Z0-9]*)([^>]*)>");
        static readonly Regex s_Color = new Regex(@"color\s*[:=]\s*[""']?\s*(#?[0-9a-zA-Z]+)", RegexOptions.IgnoreCase);

        public static string Convert2UnityRich(string html)
        {
            if (string.IsNullOrEmpty(html))
                return html;
            var sb = new StringBuilder(html.Length);
            var open = new Stack<string>();
            int at = 0;
            foreach (Match m in s_Tag.Matches(html))
            {
                sb.Append(WebUtility.HtmlDecode(html.Substring(at, m.Index - at)));
                at = m.Index + m.Length;
                bool close = m.Groups[1].Length > 0;
                string tag = m.Groups[2].Value.ToLowerInvariant();
                switch (tag)
                {
                    case "br": sb.Append('\n'); break;
                    case "p": case "div": if (close) sb.Append('\n'); break;
                    case "b": case "strong": sb.Append(close ? "</b>" : "<b>"); break;
                    case "i": case "em": sb.Append(close ? "</i>" : "<i>"); break;
                    case "u": sb.Append(close ? "</u>" : "<u>"); break;
                    case "s": case "del": case "strike": sb.Append(close ? "</s>" : "<s>"); break;
                    case "color": case "size": sb.Append(m.Value); break;
                    case "span": case "font":
                        if (close)
                            sb.Append(open.Count > 0 ? open.Pop() : "");
                        else
                        {
                            Match color = s_Color.Match(m.Groups[3].Value);
                            if (color.Success)
                                sb.Append("<color=").Append(color.Groups[1].Value).Append('>');
                            open.Push(color.Success ? "</color>" : "");
                        }
                        break;
                }
            }
            sb.Append(WebUtility.HtmlDecode(html.Substring(at)));
            return sb.ToString();
        }
    }
}
