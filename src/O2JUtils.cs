/*
 * Static helpers that move an Outlook mail into an issue: they pick the mail out of the UI
 * context, render its body, header and inline images as wiki markup, map the sender's address to a
 * project, pull issue keys out of a subject, and upload checked attachments or the whole mail
 * through IJiraRemoteClient. Settings, resource strings and the logging flag are static fields
 * shared by every method. Outlook attachments reach memory by being saved into the shared temp
 * folder, read into a MemoryStream and then deleted. Sender and recipient addresses are resolved
 * per address-entry type, either through the object model or through a hand-built native MAPI
 * address-book lookup. COM objects are released explicitly along the way.
 */
using NLog;
using outlook2jira.RemoteClient;
using outlook2jira.Settings;
using RestSharp.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace outlook2jira
{
    public static class O2JUtils
    {
        /// <summary>
        /// Lowercase extensions that count as images. Callers lowercase the file extension before
        /// comparing, so "Photo.JPG" matches ".jpg".
        /// </summary>
        private static string[] _imagesFormats = new string[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };
        private static O2JSettings _userProperties = O2JSettings.Settings;
        private static ResourceManager _resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Evaluated once, when the class is first used. Every log call below checks this value, so
        /// a later change of the logging setting is not seen by these helpers in the same process.
        /// </summary>
        private static bool _logging = _userProperties.isLogging();
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns the first item of a selection or of an explorer's selection, or the item open in
        /// an inspector. Any other context type, or an item that is not a mail, yields null. The
        /// context object itself is released here, so the caller must not use it after this call.
        /// </summary>
        public static Outlook.MailItem GetMailItemFromContext(object context)
        {
            Outlook.MailItem mailItem = null;
            Outlook.Selection selection = null;
            try
            {
                if (context is Outlook.Selection)
                {
                    selection = context as Outlook.Selection;
                    if (selection.Count > 0)
                    {
                        // Outlook collections are 1-based, so index 1 is the first selected item.
                        // The "as" cast gives null when that item is of another type.
                        mailItem = selection[1] as Outlook.MailItem;
                    }
                }
                else if (context is Outlook.Inspector)
                {
                    mailItem = (context as Outlook.Inspector).CurrentItem as Outlook.MailItem;
                }
                else if (context is Outlook.Explorer)
                {
                    selection = (context as Outlook.Explorer).Selection;
                    if (selection.Count > 0)
                    {
                        mailItem = selection[1] as Outlook.MailItem;
                    }
                }
                else if (_logging)
                {
                    _logger.Debug("Could not get MailItem from context, because the context is not handled.");
                }

                if (context != null)
                {
                    // Reached for an unhandled context type too. If a cast or Count throws first,
                    // this release is skipped and the catch only logs.
                    Marshal.ReleaseComObject(context);
                }
            }
            catch (Exception)
            {
                if (_logging)
                {
                    _logger.Error("Error while accessing MailItem via context");
                }
            }
            finally
            {
                // Runs on success and on failure, so a selection taken from an explorer is
                // released even when reading its item throws.
                if (selection != null)
                {
                    Marshal.ReleaseComObject(selection);
                }
            }
            // After an exception the result is whatever was assigned before it, normally null.
            return mailItem;
        }

        /// <returns>Returns description in JIRA Wiki markup format</returns>
        public static string generateDescription(bool header, Outlook.MailItem mailItem, string attachmentSuffix, bool addSubject, int index)
        {
            // The description is assembled in a fixed order. The selected text or the converted
            // body comes first; then an optional "h3." subject heading is put in front of it; then
            // the mail header is put in front of that, so the header ends up on top. A mail with a
            // null Body returns "" at once, with no subject line or header.
            string description = "";

            if (mailItem.Body == null)
            {
                return description;
            }

            // first checks if there is text selected in mail body; if true this is used as description
            string rtfText = string.Empty;
            Outlook.Inspector inspector = null;
            Microsoft.Office.Interop.Word.Document document = null;
            // The selection is read from the Word editor behind the mail's inspector. Any failure
            // here leaves rtfText empty, so the code below falls back to the body. The inspector
            // and document are released in finally either way.
            try
            {
                inspector = mailItem.GetInspector;
                document = inspector.WordEditor as Microsoft.Office.Interop.Word.Document;
                rtfText = document.Application.Selection.Text;
            }
            catch (Exception)
            {
                // do nothing
            }
            finally
            {
                // release unmanged resources
                if (document != null)
                {
                    Marshal.ReleaseComObject(document);
                }

                if (inspector != null)
                {
                    Marshal.ReleaseComObject(inspector);
                }
            }

            if (string.IsNullOrEmpty(rtfText) == false && rtfText.Trim().Length > 5) // check also for minimal length (the selection algorithm is sometimes adding to many line feeds if there is no selected text)
            {
                // \u0001- so in Outlook marked images and Rich-Text-Formating will be 
                // recognized and imported in Mail body
                rtfText = rtfText.Replace("\u0001", ""); // replace \u0001 before copy result string
                // Selected text is used as it is after trimming. It does not go through the wiki
                // conversion or removeUnwantedWikiSyntax, which the body branch below applies.
                description = rtfText.Trim();
            }
            else // there is no text selected
            {
                // HTML and rich-text mails are both rendered from HTMLBody. Inline img tags are
                // first turned into image markup, the result is wikified unless settings slot
                // index disables it, and the remaining tags are stripped. Plain-text mails use
                // Body directly.
                if (mailItem.BodyFormat == Outlook.OlBodyFormat.olFormatHTML ||
                    mailItem.BodyFormat == Outlook.OlBodyFormat.olFormatRichText)
                {
                    // we use html body because it provides a better and fast way to convert inline images 
                    // as Outlook's rich text, which always adds ton of line breaks after an image, which cannot be removed.
                    string htmlBody = renderInlineImagesAsMarkup(mailItem, attachmentSuffix, index);
                    if (!_userProperties.isWikifyDisabled(index))
                    {
                        htmlBody = TextUtils.WikifyContent(htmlBody);
                    }
                    description = TextUtils.StripHTML(htmlBody);
                }
                else
                {
                    description = mailItem.Body;
                }
                // removeUnwantedWikiSyntax and the trim apply to both body formats of this branch.
                description = TextUtils.removeUnwantedWikiSyntax(description).Trim();
            }


            if (addSubject)
            {
                // "h3. " makes the subject a wiki heading. It sits above the description text but
                // below any header added next.
                description = "h3. " + mailItem.Subject + "\r\n" + description;
            }

            if (header)
            {
                description = getMailHeader(mailItem) + description;
            }

            return description;
        }

        /// <summary>
        /// Produces the header block with bold wiki labels. The Date line is always present;
        /// Subject, From, To, CC and BCC appear only when Outlook reports a value. A separator line
        /// and a blank line follow.
        /// </summary>
        public static string getMailHeader(Outlook.MailItem mailItem)
        {
            string mailHeader = "";

            mailHeader = "*Date:*     "
                + mailItem.ReceivedTime.ToLongDateString() + " "
                + mailItem.ReceivedTime.ToShortTimeString() + "\r\n";
            if (mailItem.Subject != null)
            {
                mailHeader = mailHeader + "*Subject:* " + mailItem.Subject + "\r\n";
            }

            // The address comes from GetSendersMailAddressFromMailitem, which creates a reply
            // item. It is called once for this test and once again for the text.
            if (mailItem.SenderName != null && GetSendersMailAddressFromMailitem(mailItem) != null)
            {
                mailHeader = mailHeader + "*From:*     "
                    + mailItem.SenderName + " (" + GetSendersMailAddressFromMailitem(mailItem) + ")"
                    + "\r\n";
            }
            if (mailItem.To != null)
            {
                // Recipients of the requested type become "Name (address)" pairs joined with "; ",
                // for example "Name1 (addr1); Name2 (addr2)".
                List<KeyValuePair<string, string>> toRecipients = GetSMTPAddressForRecipients(mailItem, Microsoft.Office.Interop.Outlook.OlMailRecipientType.olTo);
                mailHeader = mailHeader + "*To:*       "
                    + String.Join("; ", toRecipients.Select(kvp => kvp.Key + " (" + kvp.Value + ")"))
                    + "\r\n";
            }
            if (mailItem.CC != null)
            {
                List<KeyValuePair<string, string>> ccRecipients = GetSMTPAddressForRecipients(mailItem, Microsoft.Office.Interop.Outlook.OlMailRecipientType.olCC);
                mailHeader = mailHeader + "*CC:*       "
                    + String.Join("; ", ccRecipients.Select(kvp => kvp.Key + " (" + kvp.Value + ")"))
                    + "\r\n";
            }
            if (mailItem.BCC != null)
            {
                List<KeyValuePair<string, string>> bccRecipients = GetSMTPAddressForRecipients(mailItem, Microsoft.Office.Interop.Outlook.OlMailRecipientType.olBCC);
                mailHeader = mailHeader + "*BCC:*       "
                    + String.Join("; ", bccRecipients.Select(kvp => kvp.Key + " (" + kvp.Value + ")"))
                    + "\r\n";
            }
            // mailHeader always holds at least the Date line at this point, so the separator is
            // always appended.
            if (!String.IsNullOrEmpty(mailHeader))
            {
                mailHeader += "----------------------------------------------------------------------------------------\r\n\r\n";
            }
            return mailHeader;
        }

        /// <summary>
        /// This function is used to render inline images as Wiki markup, if we use the HTML body instead of the RTF body.
        /// </summary>
        private static string renderInlineImagesAsMarkup(Outlook.MailItem mailItem, string attachmentSuffix, int index)
        {
            // Rewrites each img tag of the HTML body, in document order, into the markup returned
            // by imageContentIdToMarkup. The rest of the HTML is left for the caller to strip.
            var htmlBody = mailItem.HTMLBody;
            // Group 1 captures the src value up to the first quote, space or ">", with quoting
            // optional. For example, src="cid:img1" yields "cid:img1".
            string pattern = "<img[^>]*?src\\s*=\\s*[\"']?([^'\" >]+?)[ '\"][^>]*?>";
            Regex r = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            MatchCollection matches = r.Matches(htmlBody);

            var imgMarkups = new LinkedList<string>();

            foreach (Match match in matches)
            {
                // an image without markup (e.g. an external one) gets an empty one, so that each
                // markup replaces its own tag; the tag would be stripped with the other HTML anyway
                var replacement = imageContentIdToMarkup(match.Groups[1].Value, mailItem, attachmentSuffix, index);
                imgMarkups.AddLast(replacement);
            }
            // Replacing with a count of 1 always hits the first img tag still left. Because a
            // replacement contains no img tag, the i-th pass rewrites the i-th original tag, and
            // each markup stays paired with the tag it was made for.
            for (int i = 0; i < imgMarkups.Count; i++)
            {
                var replacement = imgMarkups.ElementAt(i);
                htmlBody = r.Replace(htmlBody, replacement, 1);
            }

            return htmlBody;
        }

        /// <summary>
        /// Finds the first attachment that is not an OLE attachment and whose MAPI property read
        /// below is non-empty and contained in the img src. It returns that attachment's suffixed
        /// file name as " !name! ", with the thumbnail attribute when that setting is on. When no
        /// attachment qualifies, or reading the attachments throws, it returns "".
        /// </summary>
        private static string imageContentIdToMarkup(string contentId, Outlook.MailItem mailItem, string attachmentSuffix, int index)
        {
            // NOTE: For a description how inline images are handled in Outlook see
            // https://support.microsoft.com/en-us/kb/297019/de

            string imageMarkup = "";
            string imageFilename = "";
            try
            {
                foreach (Outlook.Attachment attachment in mailItem.Attachments)
                {
                    var attachmentContentId = (string)attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                    // Containment rather than equality lets a src such as "cid:abc" match an
                    // attachment whose property value is "abc".
                    if (!string.IsNullOrEmpty(attachmentContentId) && contentId.Contains(attachmentContentId) && attachment.Type != Outlook.OlAttachmentType.olOLE)
                    {
                        imageFilename = getAttachmentNameWithSuffix(attachment.FileName, attachmentSuffix);
                        break;
                    }
                }
            }
            catch (Exception)
            {
                if (_logging)
                {
                    _logger.Error("Could not add attachment to list of attachments.");
                }
            }

            if (!String.IsNullOrEmpty(imageFilename))
            {
                if (_logging)
                {
                    _logger.Debug("imageContentIdToMarkup: filename of image with contentID " + contentId + " is: " + imageFilename);
                }
                if (_userProperties.isUseThumbnailAttribute(index))
                {
                    // The surrounding spaces keep the markup apart from neighbouring text once the
                    // HTML is stripped. For example, "see<img ...>here" becomes "see !a_1.png!
                    // here".
                    imageMarkup = " !" + imageFilename + Constants.WIKI_MARKUP_THUMBNAIL_ATTRIBUTE + "! ";
                }
                else
                {
                    imageMarkup = " !" + imageFilename + "! ";
                }
            }
            else
            {
                if (_logging)
                {
                    _logger.Debug("imageContentIdToMarkup: no filename of image with contentID " + contentId + " found");
                }
            }

            return imageMarkup;
        }


        /// <summary>
        /// Returns the project id for the first mapping in settings slot index whose wildcard
        /// pattern matches the whole sender address. It returns null when the address is null, when
        /// no mapping matches, or when the mapped key is not among projects.
        /// </summary>
        public static string preselectProject(List<Project> projects, string senderMailAddress, int index)
        {
            string result = null;
            if (senderMailAddress != null)
            {
                string projectKey = null;

                foreach (var mapping in _userProperties.getProjectMapping(index))
				{
					// Patterns are wildcards, not regular expressions. After escaping, "\*"
					// becomes ".*" and "\?" becomes ".", and ^…$ anchors the whole. So "a?c*"
					// turns into "^a.c.*$", which matches "abcdef" but not "xabc". Matching is
					// case-sensitive.
					var regexPattern = "^" + Regex.Escape(mapping.RegexPattern) ;
					regexPattern = regexPattern.Replace("\\*", ".*");
					regexPattern = regexPattern.Replace("\\?", ".") + "$";
					if (Regex.Match(senderMailAddress, regexPattern, RegexOptions.Singleline).Success)
                    {
                        if (_logging)
                        {
                            _logger.Debug("Preselecting project: Sender's mail address (" + senderMailAddress + ") matches regex pattern '" + regexPattern + "', try to preselect project '" + mapping.ProjectKey + "' now.");
                        }
                        projectKey = mapping.ProjectKey;
                        // The first match wins, so the order of mappings in the settings decides
                        // between overlapping patterns.
                        break;
                    }
                }

                if (projectKey != null)
                {
                    // A mapped key that does not occur in projects gives null, and this is logged
                    // as such.
                    result = getProjectIdFromProjectKey(projects, projectKey);
                    if (_logging)
                    {
                        if (result != null)
                        {
                            _logger.Debug("Pre-select project: Got project id '{0}' for project key '{1}'.", result, projectKey);
                        }
                        else
                        {
                            _logger.Debug("Pre-select project: Project '{0}' does not exist, no  project id found.", projectKey, result);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Linear search using case-sensitive Equals on the key. Returns the Id of the first
        /// matching project, or null when none matches.
        /// </summary>
        public static string getProjectIdFromProjectKey(List<Project> projects, string projectKey)
        {
            foreach (Project project in projects)
            {
                if (project.Key.Equals(projectKey))
                {
                    return project.Id;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects every "&lt;prefix&gt;-&lt;digits&gt;" occurrence in the subject, in order and
        /// with duplicates kept. The prefix is the regex argument if given; otherwise the custom
        /// pattern of settings slot index when it is enabled and non-empty; otherwise
        /// Constants.JIRA_ISSUE_KEY_PATTERN. With prefix "ABC", "Re: ABC-12 and ABC-7" yields
        /// ["ABC-12", "ABC-7"]. An empty or null subject yields an empty list.
        /// </summary>
        internal static List<string> GetIssueKeyFromSubject(string subject, string regex, int index)
        {
            List<string> issueKeys = new List<string>();
            if (String.IsNullOrEmpty(subject))
            {
                return issueKeys;
            }

            string issueKeyRegex = "";
            if (!String.IsNullOrEmpty(regex))
            {
                // The prefix is inserted as raw regex, not escaped, so a custom pattern may
                // contain classes or alternations. isIssueKeyPatternValid checks such a pattern on
                // its own.
                issueKeyRegex = String.Format(@"(?<IssueKey>{0}-\d+)", regex);
            }
            else if (_userProperties.isUseCustomIssueKeyPattern(index) && !string.IsNullOrEmpty(_userProperties.getCustomIssueKeyPattern(index)))
            {
                issueKeyRegex = String.Format(@"(?<IssueKey>{0}-\d+)", _userProperties.getCustomIssueKeyPattern(index));
            }
            else
            {
                issueKeyRegex = String.Format(@"(?<IssueKey>{0}-\d+)", Constants.JIRA_ISSUE_KEY_PATTERN);
            }

            MatchCollection matches = Regex.Matches(subject, issueKeyRegex, RegexOptions.Singleline);

            foreach (Match match in matches)
            {
                issueKeys.Add(match.Groups["IssueKey"].Value);
            }

            return issueKeys;
        }

        /// <summary>
        /// A null or empty pattern counts as invalid, and no message is shown. Otherwise the
        /// pattern is compiled by matching it against "". A syntax error raises ArgumentException,
        /// which shows a localized error box and returns false.
        /// </summary>
        internal static bool isIssueKeyPatternValid(string pattern)
        {
            if (string.IsNullOrEmpty(pattern))
            {
                return false;
            }

            try
            {
                Regex.Match("", pattern);
            }
            catch (ArgumentException ex)
            {
                // SYntax error in the regular expression
                showErrorMessage(_resMan.GetString("testRegexError") + "\n" + ex.Message, _resMan.GetString("error"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Logs the text when logging is on, then blocks on a modal error box until the user
        /// confirms.
        /// </summary>
        internal static void showErrorMessage(string errMsg, string title)
        {
            if (_logging)
            {
                _logger.Error(errMsg);
            }
            MessageBox.Show(errMsg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// An empty name, a missing file and a failing delete are all tolerated. A failure is only
        /// logged, so the finally blocks that call this never get an exception from it.
        /// </summary>
        private static void deleteFile(string filename)
        {
            try
            {
                if (!string.IsNullOrEmpty(filename))
                {
                    // Delete the file if it exists.
                    if (File.Exists(filename))
                    {
                        File.Delete(filename);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_logging)
                {
                    _logger.Error("Could not delete file " + filename + " Exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns the system temp path joined with this assembly's name, creating the folder on
        /// first use. Every attachment and mail round trip to disk goes through this folder.
        /// </summary>
        public static string GetTempFolder()
        {
            string tempFolder = Path.Combine(Path.GetTempPath(), Assembly.GetExecutingAssembly().GetName().Name);

            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }
            return tempFolder;
        }

        /// <summary>
        /// Compares numerically, part by part, through System.Version. So "1.2" is smaller than
        /// "1.10" (2 &lt; 10), while equal versions give false. A null or unparsable string makes
        /// the result false instead of throwing.
        /// </summary>
        public static bool IsVersion1SmallerThanVersion2(string version1, string version2)
        {
            try
            {
                Version v1 = new Version(version1);
                Version v2 = new Version(version2);

                if (v1.CompareTo(v2) < 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Swaps in place. An out-of-range index throws from the list indexer before either element
        /// has been changed.
        /// </summary>
        public static void SwapListValues<T>(IList<T> list, int indexA, int indexB)
        {
            T tmp = list[indexA];
            list[indexA] = list[indexB];
            list[indexB] = tmp;
        }

        /// <summary>
        /// Supplies each attachment's content type for convertMailitemToMime.
        /// </summary>
        private static string GetMimeType(Outlook.Attachment attachment)
        {
            // PR_ATTACH_MIME_TAG_A : http://www.fileformat.info/tip/microsoft/enum_outlook.htm
            string mimeType = (String)attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x370E001E");

            if (!String.IsNullOrEmpty(mimeType))
            {
                return mimeType;
            }

            return "application/octet-stream";  // the default media type of a MIME email attachment enclosure regardless of file format 
                                                // "application/octet-stream"
                                                //  see http://www.iana.org/assignments/media-types/index.html
                                                //      http://stackoverflow.com/questions/2017556/default-mime-type-for-application
                                                //      https://www.ietf.org/rfc/rfc2046.txt
        }

        /// <summary>
        /// Inserts the suffix between the base name and the extension: "report.pdf" with "_1" gives
        /// "report_1.pdf". A name without an extension simply gets the suffix appended. Uploads and
        /// image markup both use this form, so their names stay in step.
        /// </summary>
        public static string getAttachmentNameWithSuffix(string fileName, string attachmentSuffix)
        {
            return Path.GetFileNameWithoutExtension(fileName)
                    + attachmentSuffix
                    + Path.GetExtension(fileName);
        }

        /// <summary>
        /// True = check all items of the list 
        /// False = uncheck all items of the list
        /// </summary>        
        public static void checkAllItemOfCheckListBox(ref CheckedListBox clb, bool check)
        {
            if (check)
            {
                for (int i = 0; i < clb.Items.Count; ++i) clb.SetItemChecked(i, true);
            }
            else
            {
                for (int i = 0; i < clb.Items.Count; ++i) clb.SetItemChecked(i, false);
            }
        }

        /// <summary>
        /// Uploads every checked attachment to issueKey in one AddAttachment call and returns true.
        /// Checked indices are used as keys into attachmentDictionary, so the list box positions
        /// must follow the numbering made by getFilledAttachmentDictionary. Disk or upload errors
        /// are logged and rethrown.
        /// </summary>
        public static bool AddAttachmentsToIssue(string issueKey, CheckedListBox checkedListBoxAttachments, Dictionary<int, Outlook.Attachment> attachmentDictionary, string attachmentSuffix, bool releaseAttachmentObject, int index)
        {
            if (checkedListBoxAttachments.CheckedItems.Count > 0)
            {
                IJiraRemoteClient client = new JiraRestClient("jira", index);
                var uploadedFiles = new List<KeyValuePair<string, MemoryStream>>();
                var mapiAttachments = new List<KeyValuePair<string, Outlook.Attachment>>();
                try
                {
                    foreach (int i in checkedListBoxAttachments.CheckedIndices)
                    {
                        var mapiAttachment = attachmentDictionary[i];
                        // Each attachment is saved to the temp folder under its own file name and
                        // read back into memory right away. A later attachment with the same name
                        // that overwrites the file does not change a stream already taken.
                        string tempFile = Path.Combine(GetTempFolder(), mapiAttachment.FileName);
                        
                        mapiAttachment.SaveAsFile(tempFile);
                        // Recorded right after a successful save, so the finally block deletes
                        // exactly the files that were written.
                        mapiAttachments.Add(new KeyValuePair<string, Outlook.Attachment>(tempFile, mapiAttachment));

                        var attachmentAsStream = new MemoryStream(File.ReadAllBytes(tempFile));
                        
                        // The upload name carries the suffix, matching the names that
                        // addMarkupForAttachments and imageContentIdToMarkup put into the
                        // description.
                        uploadedFiles.Add(new KeyValuePair<string, MemoryStream>(getAttachmentNameWithSuffix(mapiAttachment.FileName, attachmentSuffix), attachmentAsStream));
                    }
                    client.AddAttachment(issueKey, uploadedFiles);
                    return true;
                }
                catch (O2JJiraRestException ex) {
                    if (_logging)
                    {
                        _logger.Error("Could not add attachment(s). Error message:" + ex.Message);
                    }
                    throw;
                }
                catch (Exception ex)
                {
                    if (_logging)
                    {
                        _logger.Error("Could not add attachment(s) to " + GetTempFolder() + ". Error message: " + ex.Message);
                    }
                    throw;
                }
                finally
                {
                    // The COM attachments are released only when the caller asks for it. Otherwise
                    // the dictionary entries stay usable for later calls.
                    if (releaseAttachmentObject)
                    {
                        foreach (KeyValuePair<string, Outlook.Attachment> kvp in mapiAttachments)
                        {
                            Marshal.ReleaseComObject(kvp.Value);
                        }
                    }

                    foreach (KeyValuePair<string, Outlook.Attachment> kvp in mapiAttachments)
                    {
                        deleteFile(kvp.Key);
                    }

                    // The memory streams are closed only after AddAttachment has returned or
                    // thrown.
                    foreach (KeyValuePair<string, MemoryStream> kvp in uploadedFiles)
                    {
                        kvp.Value.Close();
                    }
                }
            }

            // Also reached when nothing is checked, so true does not mean that anything was
            // uploaded.
            return true;
        }

        /// <summary>
        /// Checks if the filename of an image attachment is already in the mail body as markup text (!<imageFileName>!). That can happen if the email is already from JIRA.
        /// If such an markup is available, the image will not be added to the issue description again.
        /// </summary>        
        internal static string addMarkupForAttachments(CheckedListBox checkedListBox, Dictionary<int, Outlook.Attachment> attachmentDictionary, string mailBody, string attachmentSuffix, int index)
        {
            // Lists the checked attachments for the description, one per line. Images (by
            // extension) become "!name!" or thumbnail markup, and other files become "[^name]"
            // links. The "Outlook attachments:" heading goes in front only when at least one line
            // was added. An attachment whose "!name" already appears in mailBody is skipped in
            // both cases.
            string description = "";
            if (checkedListBox.CheckedItems.Count > 0)
            {
                foreach (int selectedItemIndex in checkedListBox.CheckedIndices)
                {
                    Outlook.Attachment attachment = attachmentDictionary[selectedItemIndex];

                    // For example, with suffix "_1", "Photo.JPG" gives the extension ".jpg", so it
                    // counts as an image, and the check looks for "!Photo_1.JPG" in the body.
                    if (_imagesFormats.Contains(Path.GetExtension(attachment.FileName).ToLower())
                        && !mailBody.Contains("!" + getAttachmentNameWithSuffix(attachment.FileName, attachmentSuffix)))
                    {
                        if (_userProperties.isUseThumbnailAttribute(index))
                        {
                            description = description
                                + "!" + getAttachmentNameWithSuffix(attachment.FileName, attachmentSuffix) + Constants.WIKI_MARKUP_THUMBNAIL_ATTRIBUTE + "!"
                                + Environment.NewLine;
                        }
                        else
                        {
                            description = description
                                + "!" + getAttachmentNameWithSuffix(attachment.FileName, attachmentSuffix) + "!" + Environment.NewLine;
                        }
                    }
                    else if (!mailBody.Contains("!" + getAttachmentNameWithSuffix(attachment.FileName, attachmentSuffix)))
                    {
                        description = description
                            + "[^" + getAttachmentNameWithSuffix(attachment.FileName, attachmentSuffix) + "]"
                            + Environment.NewLine;
                    }
                }
                if (!description.Equals(""))
                {
                    description = getAttachmentHeaderForDescription() + description;
                }
            }
            return description;
        }

        /// <summary>
        /// Appends a "[^file]" link to the uploaded mail. The attachment heading is added here only
        /// when no list entry is checked; otherwise the link follows directly after whatever the
        /// description already holds.
        /// </summary>
        internal static string addReferenceToMailAttachment(string description, CheckedListBox checkedListBox, string fileNameOfMailAttachment)
        {
            if (checkedListBox.CheckedItems.Count == 0)
            {
                description += getAttachmentHeaderForDescription();
            }
            description = description
                                + "[^" + fileNameOfMailAttachment + "]"
                                + Environment.NewLine;
            return description;
        }

        /// <summary>
        /// Two line breaks come before the heading, so the attachment block starts as its own
        /// paragraph after the description text.
        /// </summary>
        private static string getAttachmentHeaderForDescription()
        {
            return Environment.NewLine + Environment.NewLine
                                    + "Outlook attachments:" + Environment.NewLine;
        }

        /// <summary>
        /// Fills a dictionary with all attachments of a mailItem
        /// </summary>
        internal static Dictionary<int, Outlook.Attachment> getFilledAttachmentDictionary(Outlook.Attachments attachments)
        {
            // Keys run 0, 1, 2… without gaps, over non-OLE attachments only; attachments [file,
            // OLE, file] get keys 0 and 1. AddAttachmentsToIssue and addMarkupForAttachments look
            // up these keys with checked list-box indices.
            Dictionary<int, Outlook.Attachment> attachmentDictionary = new Dictionary<int, Outlook.Attachment>();
            try
            {
                // add attachments to list
                int count = 0;
                foreach (Outlook.Attachment attachment in attachments)
                {
                    // OLE attachments are left out and only logged. If enumeration throws, the
                    // dictionary filled so far is returned.
                    if (attachment.Type != Outlook.OlAttachmentType.olOLE)
                    {
                        attachmentDictionary.Add(count, attachment);
                        count++;
                    }
                    else
                    {
                        if (_logging)
                        {
                            _logger.Debug("Attachment skipped: olOLE type (" + attachment.DisplayName + ") cannot be added (usually inline image of rich text mail).");
                        }
                    }
                }
            }
            catch (Exception)
            {
                if (_logging)
                {
                    _logger.Error("Could not add attachment to list of attachments.");
                }
            }
            return attachmentDictionary;
        }

        /// <summary>
        /// Decides the initial check state of one attachment from settings slot index. With
        /// preselection off, everything is unchecked. With preselection, images and all others
        /// enabled, everything is checked. Otherwise the lowercased name is tested against the
        /// image extensions; with only images enabled, "Scan.PNG" is checked and "notes.pdf" is
        /// not.
        /// </summary>
        internal static CheckState preselectAttachment(string attachmentFileName, int index)
        {
            if (_userProperties.isPreselectAttachments(index) && _userProperties.isPreselectAttachmentsImages(index) && _userProperties.isPreselectAttachmentsAllOther(index))
            {
                return CheckState.Checked;
            }
            else if (_userProperties.isPreselectAttachments(index))
            {
                bool isImage = false;
                foreach (string imageFormat in _imagesFormats)
                {
                    if (attachmentFileName.ToLower().EndsWith(imageFormat))
                    {
                        isImage = true;
                    }
                }

                if (isImage && _userProperties.isPreselectAttachmentsImages(index))
                {
                    return CheckState.Checked;
                }
                else if (!isImage && _userProperties.isPreselectAttachmentsAllOther(index))
                {
                    return CheckState.Checked;
                }
            }
            return CheckState.Unchecked;
        }

        /// <summary>
        /// Saves the mail in the format given by the extension from getFileNameOfMailAttachment,
        /// uploads it to issueKey under that file name, and returns the name. An empty result is
        /// not uploaded, but the name is still returned. Failures are logged and rethrown.
        /// </summary>
        internal static string AddMailAsAttachment(string issueKey, Outlook.MailItem mailItem, int index)
        {
            string filename = getFileNameOfMailAttachment(mailItem, index);
            string extension = Path.GetExtension(filename);
            string tempFile = string.Empty;
            MemoryStream mailAsMemoryStream = null;

            tempFile = Path.Combine(GetTempFolder(), filename);

            // The extension tests use Contains and run in the order eml, msg, doc, rtf, html, with
            // plain text as the fallback. For ".eml" no file is written, so the deletion in
            // finally finds nothing to remove.
            try
            {
                // convert to MIME
                if (extension.Contains("eml"))
                {
                    System.Net.Mail.MailMessage mimeMessage = convertMailitemToMime(mailItem);
                    mailAsMemoryStream = new MemoryStream();
                    MailMessageExtension.ToEMLStream(mimeMessage, mailAsMemoryStream);

                    // Writing leaves the position at the end of the stream, so it is reset before
                    // the client reads it.
                    mailAsMemoryStream.Position = 0;
                }

                else
                {
                    // "Outlook MAPI (.msg)",
                    if (extension.Contains("msg")) { mailItem.SaveAs(tempFile, Outlook.OlSaveAsType.olMSG); }
                    // "Word (.doc)",
                    else if (extension.Contains("doc")) { mailItem.SaveAs(tempFile, Outlook.OlSaveAsType.olDoc); }
                    // "Rich Text (.rtf)",
                    else if (extension.Contains("rtf")) { mailItem.SaveAs(tempFile, Outlook.OlSaveAsType.olRTF); }
                    // "HTML (.html)",
                    else if (extension.Contains("html")) { mailItem.SaveAs(tempFile, Outlook.OlSaveAsType.olHTML); }
                    // "Text (.txt)"
                    else { mailItem.SaveAs(tempFile, Outlook.OlSaveAsType.olTXT); }
                    mailAsMemoryStream = new MemoryStream(File.ReadAllBytes(tempFile));
                }
                if (mailAsMemoryStream != null && mailAsMemoryStream.Length > 0)
                {
                    IJiraRemoteClient client = new JiraRestClient("jira", index);
                    var uploadedFiles = new List<KeyValuePair<string, MemoryStream>>();
                    uploadedFiles.Add(new KeyValuePair<string, MemoryStream>(filename, mailAsMemoryStream));
                    client.AddAttachment(issueKey, uploadedFiles);
                }

                return filename;
            }
            catch (O2JJiraRestException ex) {
                if (_logging)
                {
                    _logger.Error("Could not add mail as attachment. Error message:" + ex.Message);
                }
                throw;
            }
            catch (Exception ex)
            {
                if (_logging)
                {
                    _logger.Error("Could not save attachment to " + tempFile + ". Error message: " + ex.Message);
                }
                throw;
            }
            finally
            {
                if (!string.IsNullOrEmpty(tempFile))
                {
                    deleteFile(tempFile);
                }
            }
        }

        /// <summary>
        /// Builds the file name for the mail attachment from settings slot index. The format
        /// setting (default "Outlook MAPI (.msg)") is reduced to the text inside its first
        /// parentheses, here ".msg", which becomes the extension. Without parentheses, the whole
        /// setting string is appended as it is.
        /// </summary>
        internal static string getFileNameOfMailAttachment(Outlook.MailItem mailItem, int index)
        {
            string mailAttachmentFormat = string.Empty;
            if (string.IsNullOrEmpty(_userProperties.getAddMailAsAttachmentMailFormat(index)))
            {
                mailAttachmentFormat = "Outlook MAPI (.msg)";
            }
            else
            {
                mailAttachmentFormat = _userProperties.getAddMailAsAttachmentMailFormat(index);
            }

            Regex r = new Regex(@"\(([^\)]+)\)", RegexOptions.IgnoreCase);
            Match m = r.Match(mailAttachmentFormat);
            if (m.Success)
            {
                mailAttachmentFormat = m.Groups[1].Value;
            }

            string filename = string.Empty;
            const string dateFormat = "yyyy-MM-dd_HHmm";

            // There are three naming schemes. "<date>_<sendersMail>", also used when the setting
            // is unset, gives time_sender.ext. "<date>_<subject>" gives time_subject.ext. Any
            // other value gives the subject alone. The time uses the yyyy-MM-dd_HHmm format.
            if (string.IsNullOrEmpty(_userProperties.getAddMailAsAttachmentFileName(index)) || _userProperties.getAddMailAsAttachmentFileName(index).Equals("<date>_<sendersMail>"))
            {
                filename = mailItem.ReceivedTime.ToString(dateFormat) + "_" + GetSendersMailAddressFromMailitem(mailItem) + mailAttachmentFormat;
                // The replacement runs over the whole name, turning every "@" into "_AT_".
                filename = filename.Replace("@", "_AT_");
            }
            else if (_userProperties.getAddMailAsAttachmentFileName(index).Equals("<date>_<subject>"))
            {
                filename = mailItem.ReceivedTime.ToString(dateFormat) + "_" + getFilenameOfSubject(mailItem.Subject) + mailAttachmentFormat;
            }
            else
            {
                filename = getFilenameOfSubject(mailItem.Subject) + mailAttachmentFormat;
            }

            return filename;
        }

        /// <summary>
        /// Replaces each character that Path.GetInvalidFileNameChars reports with "_", so "a/b: c"
        /// becomes "a_b_ c". A subject longer than MAX_FILENAME_LENGTH is cut to its first
        /// MAX_FILENAME_LENGTH - 1 characters, and outer spaces are trimmed.
        /// </summary>
        private static string getFilenameOfSubject(string subject)
        {
            // remove invalid characters in the subject that form the filename
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                subject = subject.Replace(invalidChar, '_');
            }

            if (subject.Length > Constants.MAX_FILENAME_LENGTH)
            {
                subject = subject.Substring(0, Constants.MAX_FILENAME_LENGTH - 1);
            }

            return subject.Trim();
        }

        /// <summary>
        /// send mail to JEMH
        /// </summary>
        /// <param name="mail"></param>
        /// <param name="jemhProfileId"></param>
        /// <param name="index"></param>
        public static void forwardMailToJEMH(Outlook.MailItem mail, string jemhProfileId, int index)
        {
            // Sends the mail as EML text to the forwarding endpoint for jemhProfileId and reports
            // the outcome in a notification window. Nothing is sent when the license check fails.
            // Any error is shown in a message box instead of being thrown.
            LicenseManager licManager = new LicenseManager(index);
            if (!licManager.IsLicenseValid())
            {
                return;
            }

            try
            {
                using (Stream memoryStream = new System.IO.MemoryStream())
                {
                    // dispose StreamReader first, then MemoryStream, otherwise "Cannot access a closed Stream." appears, because StreamReader closes the given MemoryStream too
                    using (StreamReader sr = new StreamReader(memoryStream))
                    {
                        // convert mailitem to MIME and write it as EML into the stream
                        IJiraRemoteClient client = new JiraRestClient("jemh", index);
                        System.Net.Mail.MailMessage mimeMessage = convertMailitemToMime(mail);                        
                        // The message is written into memoryStream, rewound, and read back through
                        // sr as one string, so the whole EML is held in memory twice while it is
                        // sent.
                        MailMessageExtension.ToEMLStream(mimeMessage, memoryStream);

                        memoryStream.Position = 0;

                        // forward mail to JEMH plugin                        
                        JEMHResponse response = client.ForwardMailToJEMH(sr.ReadToEnd(), jemhProfileId);

                        // show notification of message send result
                        O2JMessageBox omb = null;
                        // A created issue takes priority over an updated one, and an updated one
                        // over a commented one. Only the first key of the winning list is linked,
                        // as the tracker URL from settings plus "/browse/" plus the key.
                        if (response.CreatedIssues.Count >= 1)
                        {
                            omb = new O2JMessageBox(_resMan.GetString("jemhIssueCreated"), _resMan.GetString("issueCreated"), _userProperties.getJiraUrl(index) + "/browse/" + response.CreatedIssues.First().Key);
                        }
                        else if (response.UpdatedIssues.Count >= 1)
                        {
                            omb = new O2JMessageBox(_resMan.GetString("jemhIssueUpdated"), _resMan.GetString("issueUpdated"), _userProperties.getJiraUrl(index) + "/browse/" + response.UpdatedIssues.First().Key);
                        }
                        else if (response.CommentedIssues.Count >= 1)
                        {
                            omb = new O2JMessageBox(_resMan.GetString("jemhIssueCommented"), _resMan.GetString("issueCommented"), _userProperties.getJiraUrl(index) + "/browse/" + response.CommentedIssues.First().Key);
                        }
                        else
                        {
                            // When no issue was touched, the filter reason (if any) and each hint
                            // text are listed one per line under the "no issue created" text.
                            string reasonStr = "";
                            if (!string.IsNullOrEmpty(response.FilterResult.Reason))
                            {
                                reasonStr = response.FilterResult.Reason + Environment.NewLine;
                            }
                            if (response.Hints.Count > 0)
                            {
                                foreach (JEMHHint hint in response.Hints)
                                {
                                    reasonStr += hint.HintText + Environment.NewLine;
                                }
                            }
                            omb = new O2JMessageBox(_resMan.GetString("jemhNoIssueCreated") + Environment.NewLine + reasonStr, _resMan.GetString("information"));
                        }

                        if (omb != null)
                        {
                            omb.Show();
                            // TopMost is set after Show, so the window that is already visible is
                            // brought in front.
                            omb.TopMost = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds a MailMessage from the Outlook item: the plain-text body, the subject (or a
        /// placeholder when it is empty), the To and CC recipients, the sender, the item's own
        /// headers and all attachments. BCC recipients are not copied.
        /// </summary>
        public static System.Net.Mail.MailMessage convertMailitemToMime(Outlook.MailItem mailItem)
        {
            System.Net.Mail.MailMessage mailmessage = new System.Net.Mail.MailMessage();

            mailmessage.Body = mailItem.Body;
            if (!String.IsNullOrEmpty(mailItem.Subject))
            {
                mailmessage.Subject = mailItem.Subject;
            }
            else
            {
                mailmessage.Subject = "<No mail subject set>";
            }

            // recipients
            Outlook.Recipients oRecips = mailItem.Recipients;
            foreach (Outlook.Recipient oRecip in oRecips)
            {
                // Recipient.Type is an int, so the enum values are cast for the comparison.
                if (oRecip.Type == (int)Outlook.OlMailRecipientType.olTo || oRecip.Type == (int)Outlook.OlMailRecipientType.olCC)
                {
                    Outlook.AddressEntry oAE = oRecip.AddressEntry;
                    if (oAE != null)
                    {
                        try
                        {
                            // MailAddress throws on a string it cannot parse, and nothing here
                            // catches that, so the conversion stops and the caller receives the
                            // exception.
                            String emailAddress = GetSMTPAddressByMailAccountType(oRecip.AddressEntry);

                            if (oRecip.Type == (int)Outlook.OlMailRecipientType.olTo)
                            {
                                mailmessage.To.Add(new System.Net.Mail.MailAddress(emailAddress));
                            }
                            else
                            {
                                mailmessage.CC.Add(new System.Net.Mail.MailAddress(emailAddress));
                            }
                        }
                        finally
                        {
                            Marshal.ReleaseComObject(oAE);
                        }
                    }
                }
            }
            Marshal.ReleaseComObject(oRecips);

            // sender
            String sender = GetSendersMailAddressFromMailitem(mailItem);
            // From is set only when the sender looks like an address, meaning it contains "@".
            // Otherwise From stays unset and only a debug line is logged.
            if (!String.IsNullOrEmpty(sender) && sender.Contains("@"))
            {
                mailmessage.From = new System.Net.Mail.MailAddress(sender);
            }
            else
            {
                if (_logging)
                {
                    _logger.Debug("Could not retrieve a valid recipients mail address from MAPI mail while converting to MIME message: " + sender);
                }
            }

            // add header informations which are not part of pop3/imap
            var headerCollection = mailItem.HeaderCollection();
            // SelectMany flattens a key with several values into one pair per value, so a header
            // that occurs twice is added twice.
            foreach (var header in headerCollection.AllKeys.SelectMany(headerCollection.GetValues, (k, v) => new { key = k, value = v }))
            {
                // These two headers are left out, so only the values produced while the rebuilt
                // message is written are used.
                if (!header.key.Equals("Content-Type") && !header.key.Equals("Content-Transfer-Encoding"))
                {
                    mailmessage.Headers.Add(header.key, header.value);
                }
            }

            // add mail attachments
            if (mailItem.Attachments.Count > 0)
            {
                foreach (Outlook.Attachment attachmentItem in mailItem.Attachments)
                {
                    // The same temp-folder round trip as in AddAttachmentsToIssue. Unlike
                    // getFilledAttachmentDictionary, this loop does not filter out OLE
                    // attachments.
                    var fullFilePath = Path.Combine(GetTempFolder(), attachmentItem.FileName);
                    attachmentItem.SaveAsFile(fullFilePath);
                    var attachmentAsStream = new MemoryStream(File.ReadAllBytes(fullFilePath));
                    mailmessage.Attachments.Add(new System.Net.Mail.Attachment(attachmentAsStream, attachmentItem.FileName, GetMimeType(attachmentItem)));
                    // Each attachment COM object is released, and its temp file deleted, as soon
                    // as its bytes are in memory.
                    Marshal.ReleaseComObject(attachmentItem);
                    deleteFile(fullFilePath);
                }
            }

            return mailmessage;
        }

        /// <summary>
        /// Gets the sender indirectly: Reply() creates a reply addressed to the original sender,
        /// and each of its To recipients is resolved by account type, the last one winning. Any
        /// exception leaves "" as the result. The reply item is released, never saved or shown.
        /// </summary>
        public static string GetSendersMailAddressFromMailitem(Outlook.MailItem mailItem)
        {
            string sender = "";
            try
            {
                Outlook._MailItem replyItem = mailItem.Reply();
				Outlook.Recipients oRecips = replyItem.Recipients;
				
                foreach (Outlook.Recipient oRecip in oRecips)
                {
				    if (oRecip.Type == (int)Outlook.OlRecipientType.olTo)
					{
						 sender = GetSMTPAddressByMailAccountType(oRecip.AddressEntry);
					}
                }
				Marshal.ReleaseComObject(oRecips);
				Marshal.ReleaseComObject(replyItem);
            }
            catch (Exception)
            {
                // sender address could not be determined, an empty address is returned
            }
            return sender;
        }

        /// <summary>
        /// Returns (display name, address) pairs for the recipients of the given type, the address
        /// being the string value of the MAPI property read below. On any error, the pairs
        /// collected so far are returned.
        /// </summary>
        public static List<KeyValuePair<string, string>> GetSMTPAddressForRecipients(Outlook.MailItem mail, Outlook.OlMailRecipientType type)
        {
            List<KeyValuePair<string, string>> recipients = new List<KeyValuePair<string, string>>();
            try
            {
                foreach (Outlook.Recipient recip in mail.Recipients)
                {
                    if (recip.Type == (int)type)
                    {
                        var email = recip.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x39FE001E").ToString();
                        recipients.Add(new KeyValuePair<string, string>(recip.Name, email));
                    }
                }
            }
            catch (Exception ex)
            {
                if (_logging)
                {
                    _logger.Debug("GetSMTPAddressForRecipients - Could not retrieve SMTP address from mailItem: " + ex.Message);
                }
            }

            return recipients;
        }

        /// <summary>
        /// Resolves an address entry by its type. "EX" entries use the object model on host major
        /// version 14 or later and the native address book otherwise. Entries of the other named
        /// type read the same MAPI property as GetSMTPAddressForRecipients, and all other types
        /// return Address. The entry is always released in finally, so callers must not use it
        /// afterwards.
        /// </summary>
        private static string GetSMTPAddressByMailAccountType(Outlook.AddressEntry entry) // NOTE: The address type cannot be retrieved by the .Address property of a MAPI Recipient. Therefore the entry has to be passed. http://msdn.microsoft.com/en-us/library/office/microsoft.office.interop.outlook.recipient.idx(v=office.14).aspx
        {
            String recipientAddress = String.Empty;
            try
            {
                if (entry.Type == "EX")  // the corresponding MAPI mail account is an exchange account
                {
                    if (AddinExpress.MSO.ADXAddinModule.CurrentInstance.HostMajorVersion >= 14)
                    {
                        recipientAddress = GetSMTPAddressViaOutlookObjectModel(entry);  //Fast & better version, but not available in Outlook 2007 when used as plugin version
                    }
                    else // Outlook 2007
                    {
                        recipientAddress = GetSMTPAddress(entry.Address);
                    }
                }
                else if (entry.Type == "ZARAFA") // the corresponding MAPI mail account is an Zarafa account
                {
                    recipientAddress = entry.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x39FE001E").ToString();
                }
                else // use the address property for MAPI recipients with type other than Exchange and Zarafa
                {
                    recipientAddress = entry.Address;
                }

                return recipientAddress;
            }
            finally
            {
                Marshal.ReleaseComObject(entry);
            }
        }

        /// <summary>
        /// GetExchangeUser and PrimarySmtpAddress are reached through InvokeMember, so they are
        /// resolved at run time rather than against the interop types. A null exchange user gives
        /// "".
        /// </summary>
        private static string GetSMTPAddressViaOutlookObjectModel(Outlook.AddressEntry entry)
        {
            if (null == entry)
            {
                return String.Empty;
            }

            object exchangeUser = entry.GetType().InvokeMember("GetExchangeUser", BindingFlags.InvokeMethod, null, entry, new Object[] { });
            if (exchangeUser != null)
            {
                try
                {
                    return exchangeUser.GetType().InvokeMember("PrimarySmtpAddress", BindingFlags.GetProperty, null, exchangeUser, new Object[] { }).ToString();
                }
                finally
                {
                    Marshal.ReleaseComObject(exchangeUser);
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Resolves an Exchange address through the native address book. It builds a one-row
        /// address list by hand, lets ResolveName fill it in, opens the entry found there and reads
        /// its list of proxy addresses. It returns the first one starting with "SMTP:", without
        /// that prefix. Returns "" when no address book is available or the name does not resolve.
        /// </summary>
        private static string GetSMTPAddress(string exchangeAddress)
        {
            string result = String.Empty;
            NativeMethods.IAddrBook addrBook = GetAddrBook();
            if (addrBook != null)
            {
                try
                {
                    IntPtr name = IntPtr.Zero;
                    // Two 16-byte unmanaged blocks. propTagNameName holds one property value: the
                    // tag at offset 0, reserved at 4, and a pointer to the ANSI name at 8.
                    // pPropArray holds the list header: entry count 1 at 0, value count 1 at 8,
                    // and a pointer to that property value at 12.
                    IntPtr propTagNameName = Marshal.AllocHGlobal(16);
                    IntPtr pPropArray = Marshal.AllocHGlobal(16);
                    Marshal.WriteInt32(propTagNameName, 0x3001001E); // PR_DISPLAY_NAME_A
                    Marshal.WriteInt32(new IntPtr(propTagNameName.ToInt32() + 4), 0);
                    name = Marshal.StringToHGlobalAnsi(exchangeAddress);
                    Marshal.WriteInt64(new IntPtr(propTagNameName.ToInt32() + 8), name.ToInt32());
                    Marshal.WriteInt32(pPropArray, 1); // Array of one property
                    Marshal.WriteInt32(new IntPtr(pPropArray.ToInt32() + 4), 0);
                    Marshal.WriteInt32(new IntPtr(pPropArray.ToInt32() + 8), 1); // cValue of SpropValue
                    Marshal.WriteInt32(new IntPtr(pPropArray.ToInt32() + 12), propTagNameName.ToInt32());
                    try
                    {
                        // ResolveName rewrites the row in place, so the value count and the row
                        // pointer are read back from offsets 8 and 12 afterwards. The returned
                        // property values lie 16 bytes apart.
                        if (addrBook.ResolveName(0, 8, null, pPropArray) == 0)
                        {
                            NativeMethods.SPropValue currentItem = new NativeMethods.SPropValue();
                            int pProws = Marshal.ReadInt32(new IntPtr(pPropArray.ToInt32() + 8));
                            IntPtr pRowList = new IntPtr(Marshal.ReadInt32(new IntPtr(pPropArray.ToInt32() + 12)));
                            // get SRow array
                            for (int i = 0; i < pProws; i++)
                            {
                                // get one SRow from array
                                currentItem = (NativeMethods.SPropValue)Marshal.PtrToStructure(new IntPtr(pRowList.ToInt32() + 16 * i), typeof(NativeMethods.SPropValue));
                                if (currentItem.ulPropTag == 0x0FFF0102) // PR_ENTRYID: found entryid for the AB-Container
                                {
                                    IntPtr tmpIntPtr = IntPtr.Zero;
                                    IntPtr outBuffer = IntPtr.Zero;
                                    // The entry id keeps its byte count in the low 32 bits of
                                    // Value and the pointer to its bytes in the high 32 bits.
                                    UInt32 outLen = 0, cbEntryid = (UInt32)(currentItem.Value & 0xffffffff);
                                    IntPtr tmpPtr = new IntPtr(currentItem.Value >> 32);
                                    if (addrBook.OpenEntry(cbEntryid, tmpPtr, IntPtr.Zero, 0, out outLen, out tmpIntPtr) == 0)
                                    {
                                        try
                                        {
                                            // read the proxy addresses (PR_EMS_AB_PROXY_ADDRESSES_A) and take the SMTP one
                                            if (NativeMethods.MAPI.HrGetOneProp(tmpIntPtr, 0x800F101E, out outBuffer) == 0)
                                            {
                                                NativeMethods.SPropValue sendDistributionEntry = (NativeMethods.SPropValue)Marshal.PtrToStructure(outBuffer, typeof(NativeMethods.SPropValue));
                                                // The multi-valued string uses the same packing: the
                                                // count in the low half and, in the high half, a
                                                // pointer to an array of 4-byte string pointers.
                                                int numProps = (int)(sendDistributionEntry.Value & 0xffffffff);
                                                IntPtr pPropContactItems = new IntPtr(sendDistributionEntry.Value >> 32);
                                                for (int j = 0; j < numProps; j++)
                                                {
                                                    result = Marshal.PtrToStringAnsi(new IntPtr(Marshal.ReadInt32(new IntPtr(pPropContactItems.ToInt32() + j * 4))));
                                                    // The first string with the "SMTP:" prefix ends the
                                                    // loop once its 5 prefix characters are cut, so
                                                    // "SMTP:abc" gives "abc". If no string has the
                                                    // prefix, result keeps the last string read,
                                                    // unchanged.
                                                    if (result.IndexOf("SMTP:") == 0)
                                                    {
                                                        result = result.Substring(5, result.Length - 5);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            if (outBuffer != IntPtr.Zero)
                                            {
                                                Marshal.Release(outBuffer);
                                            }
                                            if (tmpIntPtr != IntPtr.Zero)
                                            {
                                                Marshal.Release(tmpIntPtr);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Frees the name and both blocks whatever ResolveName returned.
                        Marshal.FreeHGlobal(name);
                        Marshal.FreeHGlobal(propTagNameName);
                        Marshal.FreeHGlobal(pPropArray);
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(addrBook);
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the MAPI address book through a session, first trying to share an existing session
        /// (0x28), then opening a new default one (0x62). Returns the book as a wrapper the caller
        /// must release, or null when logon or opening fails. Throws ApplicationException when
        /// MAPIInitialize fails.
        /// </summary>
        private static NativeMethods.IAddrBook GetAddrBook()
        {
            if (NativeMethods.MAPI.MAPIInitialize(IntPtr.Zero) == 0)
            {
                IntPtr session = IntPtr.Zero;
                NativeMethods.MAPI.MAPILogonEx(0, null, null, 0x28, out session); // MAPI_EXTENDED | MAPI_ALLOW_OTHERS
                if (session == IntPtr.Zero)
                    NativeMethods.MAPI.MAPILogonEx(0, null, null, 0x62, out session); // MAPI_USE_DEFAULT | MAPI_EXTENDED | MAPI_NEW_SESSION
                if (session != IntPtr.Zero)
                {
                    try
                    {
                        object sessionObj = Marshal.GetObjectForIUnknown(session);
                        if (sessionObj != null)
                        {
                            try
                            {
                                NativeMethods.IMAPISession curSession = sessionObj as NativeMethods.IMAPISession;
                                if (curSession != null)
                                {
                                    IntPtr addressBook = IntPtr.Zero;
                                    curSession.OpenAddressBook(0, IntPtr.Zero, 1, out addressBook); // AB_NO_DIALOG
                                    if (addressBook != IntPtr.Zero)
                                    {
                                        try
                                        {
                                            object addrBookObj = Marshal.GetObjectForIUnknown(addressBook);
                                            if (addrBookObj != null)
                                                return addrBookObj as NativeMethods.IAddrBook;
                                        }
                                        finally
                                        {
                                            // GetObjectForIUnknown takes its own reference, so the
                                            // raw pointers from OpenAddressBook and from logon are
                                            // released here while the returned wrapper stays
                                            // valid.
                                            Marshal.Release(addressBook);
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                Marshal.ReleaseComObject(sessionObj);
                            }
                        }
                    }
                    finally
                    {
                        Marshal.Release(session);
                    }
                }
            }
            else
            {
                throw new System.ApplicationException("MAPI can not be initialized.");
            }
            // Reached when logon or OpenAddressBook gives no pointer, or when a cast yields null.
            return null;
        }

        #region "Private Helpers"
        // see https://technet.microsoft.com/en-us/library/ee203958.aspx
        private static string GetMAPIProp(object oMAPIObject, uint uiPropertyTag)
        {
            // Reads one property of an Outlook object through native MAPI. The object's IUnknown
            // is queried for IMAPIProp using the GUID from Constants, HrGetOneProp fetches the
            // tag, and Value is read as a pointer to an ANSI string, so the tag must name a string
            // property. Returns "" for a null object, a failed QueryInterface or a missing
            // property buffer.
            if (oMAPIObject == null)
            {
                return "";
            }
            else
            {
                string strReturn = "";
                IntPtr pMAPIProp = IntPtr.Zero;
                IntPtr pUnknown = IntPtr.Zero;
                IntPtr pIMAPIProp = IntPtr.Zero;

                try
                {
                    NativeMethods.MAPI.MAPIInitialize(IntPtr.Zero);
                    // Jetzt das Outlook-Objekt zu einem IUnknown-Interface konvertieren und dann auf IMAPIProp hin abfragen
                    pUnknown = Marshal.GetIUnknownForObject(oMAPIObject);

                    Guid g = new Guid(Constants.IMAPIProp);

                    if (Marshal.QueryInterface(pUnknown, ref g, out pIMAPIProp) != 0)
                    {
                        return "";
                    }

                    try
                    {
                        // An dieser Stelle kann das Objekt mit HrGetOneProp bearbeitet werden
                        NativeMethods.MAPI.HrGetOneProp(pIMAPIProp, uiPropertyTag, out pMAPIProp);
                        if (pMAPIProp == IntPtr.Zero)
                        {
                            return "";
                        }

                        NativeMethods.SPropValue proValue = (NativeMethods.SPropValue)Marshal.PtrToStructure(pMAPIProp, typeof(NativeMethods.SPropValue));

                        strReturn = Marshal.PtrToStringAnsi(new IntPtr(proValue.Value));
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

                finally
                {
                    // Speicher wieder freigeben
                    if (pMAPIProp != IntPtr.Zero)
                    {
                        // On every exit, including the early returns, the property buffer is freed
                        // with MAPIFreeBuffer. The interface pointers from GetIUnknownForObject
                        // and QueryInterface are released with Marshal.Release.
                        NativeMethods.MAPI.MAPIFreeBuffer(pMAPIProp);
                    }

                    if (pIMAPIProp != IntPtr.Zero)
                    {
                        Marshal.Release(pIMAPIProp);
                    }

                    if (pUnknown != IntPtr.Zero)
                    {
                        Marshal.Release(pUnknown);
                    }
                }

                return strReturn;
            }
        }
        #endregion
    }
}
