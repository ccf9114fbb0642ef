using Xunit;

namespace outlook2jira.Tests
{
    public class TextUtilsTests
    {
        [Fact]
        public void HtmlFormattingBecomesWikiMarkup()
        {
            string html = "<html><head><style>p{}</style></head><body><h2>Order</h2><p>Please <b>send</b> <i>toner</i> &amp; <u>paper</u></p>"
                + "<ul><li>one</li><li>two</li></ul><a href=\"http://example.com/x\">shop</a><table><tr><th>A</th></tr><tr><td>1</td></tr></table></body></html>";
            string wiki = TextUtils.StripHTML(TextUtils.WikifyContent(html));

            Assert.Contains("h2. Order", wiki);
            Assert.Contains("Please *send* _toner_ & +paper+", wiki);
            Assert.Contains("* one\r\n* two", wiki);
            Assert.Contains("[shop|http://example.com/x]", wiki);
            Assert.Contains("||A||\r\n|1|", wiki);
            Assert.DoesNotContain("p{}", wiki);
        }
    }
}
