namespace outlook2jira
{
    public static class Constants
    {
        // Stored deployment types of a profile (ConfigLogin maps Jira's deploymentType onto these two)
        public const string DEPLOYMENT_TYPE_CLOUD = "Cloud";
        public const string DEPLOYMENT_TYPE_SERVER = "Server";

        // Shown in the profile details when the licence lookup fails
        public const string APP_VERSION_NOT_AVAILABLE = "n/a";
        public const string LICENSE_INFO_NO_LICENSE = "No license";

        // Back colours of the dialog controls (the designers' rgb(235,236,240)) and their mouse-over shade
        public const string COLOR_FORM_CONTROL_DEFAULT = "#EBECF0";
        public const string COLOR_FORM_CONTROL_HIGHLIGHTED = "#DFE1E6";

        // Jira's default date-time format (Java style, "a" = AM/PM) when the page names none in meta "ajs-date-complete"
        public const string DEFAULT_DATE_PICKER_FORMAT = "dd/MMM/yy h:mm a";

        // IID of the MAPI interface IMAPIProp
        public const string IMAPIProp = "00020303-0000-0000-C000-000000000046";

        // Project key part of an issue key; O2JUtils appends "-\d+"
        public const string JIRA_ISSUE_KEY_PATTERN = @"\b[A-Z][A-Z0-9_]+";

        // Longest file name taken from a mail subject
        public const int MAX_FILENAME_LENGTH = 100;

        public const string WIKI_MARKUP_THUMBNAIL_ATTRIBUTE = "|thumbnail";
    }
}
