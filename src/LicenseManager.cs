/*
 * Asks the profile's server for the add-in's licence before an issue is created, a mail is added
 * as comment or forwarded to JEMH. Cloud deployments answer on their own endpoint.
 */
using outlook2jira.RemoteClient;
using outlook2jira.Settings;
using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace outlook2jira
{
    internal class LicenseManager
    {
        private static O2JSettings _userProperties = O2JSettings.Settings;
        private readonly ResourceManager _resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());
        private readonly int _index;

        public LicenseManager(int index)
        {
            _index = index;
        }

        /// <summary>
        /// True only when the server answers that the licence is valid; otherwise the licence
        /// text (or the reason the lookup failed) is shown and false returned.
        /// </summary>
        public bool IsLicenseValid()
        {
            string licenseInfo;
            try
            {
                string apiType = Constants.DEPLOYMENT_TYPE_CLOUD.Equals(_userProperties.getJiraDeploymentType(_index)) ? "o2j_cloud" : "o2j";
                License license = new JiraRestClient(apiType, _index).GetLicenseInfo();
                if (license != null && license.Valid)
                {
                    return true;
                }
                licenseInfo = license?.Info;
            }
            catch (Exception ex)
            {
                licenseInfo = ex.Message;
            }
            MessageBox.Show(string.Format(_resMan.GetString("licenseInvalid"), licenseInfo), _resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }
}
