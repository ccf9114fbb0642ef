using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace outlook2jira
{
    public static class TextUtils
    {
        private const RegexOptions Opts = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        // Encrypts for the current Windows user (DPAPI); the settings keep credentials only in this form
        public static byte[] Protect(byte[] data)
        {
            return ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser);
        }

        public static byte[] Unprotect(byte[] data)
        {
            return ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser);
        }

        /// <summary>
        /// Turns the formatting of an HTML mail body into Jira wiki markup. Inline images come already as
        /// " !file! " text (O2JUtils.renderInlineImagesAsMarkup). Tags left over and entities stay for StripHTML.
        /// </summary>
        public static string WikifyContent(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }
            string s = RemoveInvisible(html);
            // source line breaks are no line breaks in HTML
            s = Regex.Replace(s, @"\s+", " ");

            s = Inline(s, "b|strong", "*");
            s = Inline(s, "i|em", "_");
            s = Inline(s, "u|ins", "+");
            s = Inline(s, "s|strike|del", "-");

            s = Regex.Replace(s, @"<a\s[^>]*?href\s*=\s*[""']?([^""' >]+)[^>]*>(.*?)</a\s*>", m =>
            {
                string url = m.Groups[1].Value, text = Regex.Replace(m.Groups[2].Value, "<[^>]*>", "").Trim();
                if (text.Length == 0)
                {
                    return "";
                }
                return text == url ? "[" + url + "]" : "[" + text + "|" + url + "]";
            }, Opts);
            s = Regex.Replace(s, @"<h([1-6])[^>]*>(.*?)</h\1\s*>", m => "\r\nh" + m.Groups[1].Value + ". " + m.Groups[2].Value.Trim() + "\r\n", Opts);

            s = Regex.Replace(s, @"<br[^>]*>", "\r\n", Opts);
            s = Regex.Replace(s, @"</(p|div|table|ul|ol|blockquote)\s*>", "$0\r\n", Opts);

            // lists: the marker repeats per nesting level, "*" for ul, "#" for ol
            var levels = new Stack<char>();
            s = Regex.Replace(s, @"<(/?)(ul|ol|li)\b[^>]*>", m =>
            {
                bool close = m.Groups[1].Length > 0;
                string tag = m.Groups[2].Value.ToLower();
                if (tag == "li")
                {
                    return close || levels.Count == 0 ? "" : "\r\n" + new string(levels.Reverse().ToArray()) + " ";
                }
                if (close && levels.Count > 0)
                {
                    levels.Pop();
                }
                else if (!close)
                {
                    levels.Push(tag == "ul" ? '*' : '#');
                }
                return "";
            }, Opts);

            // tables: innermost rows first, one line per row, "||" for header cells, "|" for data cells
            var row = new Regex(@"<tr\b[^>]*>((?:(?!<tr\b).)*?)</tr\s*>", Opts);
            while (row.IsMatch(s))
            {
                s = row.Replace(s, m =>
                {
                    string line = "", sep = "|";
                    foreach (Match c in Regex.Matches(m.Groups[1].Value, @"<(td|th)\b[^>]*>(.*?)</\1\s*>", Opts))
                    {
                        sep = c.Groups[1].Value.ToLower() == "th" ? "||" : "|";
                        string cell = Regex.Replace(c.Groups[2].Value, @"\s+", " ").Trim();
                        line += sep + (cell.Length == 0 ? " " : cell);
                    }
                    return line.Length == 0 ? "" : "\r\n" + line + sep;
                });
            }
            return Regex.Replace(s, @"[ \t]*\r\n[ \t]*", "\r\n");
        }

        // Wraps the content of each tag in the markup character, moving the surrounding blanks outside
        private static string Inline(string s, string tags, string mark)
        {
            return Regex.Replace(s, @"<(" + tags + @")(\s[^>]*)?>(.*?)</\1\s*>", m =>
            {
                string inner = m.Groups[3].Value, text = inner.Trim();
                if (Regex.Replace(text, "<[^>]*>|&nbsp;", "").Trim().Length == 0)
                {
                    return inner;
                }
                return (inner.StartsWith(" ") ? " " : "") + mark + text + mark + (inner.EndsWith(" ") ? " " : "");
            }, Opts);
        }

        // Comments (incl. Outlook's conditional ones), head, style and script hold no text of the mail
        private static string RemoveInvisible(string html)
        {
            return Regex.Replace(html, @"<!--.*?-->|<(head|style|script)\b[^>]*>.*?</\1\s*>", "", Opts);
        }

        public static string StripHTML(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }
            string s = Regex.Replace(RemoveInvisible(html), @"<[^>]*>", "", Opts);
            return WebUtility.HtmlDecode(s);
        }

        /// <summary>
        /// Drops what the conversion leaves without meaning in Jira: formatting marks around nothing
        /// (e.g. "* *", which Jira reads as a list item), headings without text, blanks at line ends
        /// and runs of empty lines.
        /// </summary>
        public static string removeUnwantedWikiSyntax(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            string s = Regex.Replace(text, @"\r\n|\r|\n", "\r\n");
            s = Regex.Replace(s, @"(?<=^|\s)([*_+])[^\S\r\n]*\1(?=\s|$)", "", RegexOptions.Multiline);
            s = Regex.Replace(s, @"^[^\S\r\n]*h[1-6]\.[^\S\r\n]*(?=\r\n|\z)", "", RegexOptions.Multiline);
            s = Regex.Replace(s, @"[^\S\r\n]+(?=\r\n|$)", "");
            return Regex.Replace(s, @"(\r\n){3,}", "\r\n\r\n");
        }
    }
}
