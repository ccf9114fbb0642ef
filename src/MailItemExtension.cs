using System.Collections.Specialized;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Outlook;

namespace outlook2jira
{
    public static class MailItemExtension
    {
        private const string PR_TRANSPORT_MESSAGE_HEADERS = "http://schemas.microsoft.com/mapi/proptag/0x007D001E";

        /// <summary>
        /// The internet headers the mail arrived with (empty for a mail that never went through a transport).
        /// </summary>
        public static NameValueCollection HeaderCollection(this MailItem mailItem)
        {
            var headers = new NameValueCollection();
            string raw = mailItem.PropertyAccessor.GetProperty(PR_TRANSPORT_MESSAGE_HEADERS) as string;
            if (string.IsNullOrEmpty(raw))
            {
                return headers;
            }
            // unfold: a line starting with a blank continues the header before it
            raw = Regex.Replace(raw, @"\r?\n(?=[ \t])", "");
            foreach (Match m in Regex.Matches(raw, @"^([^:\s]+):[ \t]*(.*?)\r?$", RegexOptions.Multiline))
            {
                headers.Add(m.Groups[1].Value, m.Groups[2].Value.Trim());
            }
            return headers;
        }
    }
}
