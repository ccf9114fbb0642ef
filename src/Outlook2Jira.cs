/*
 * An Outlook add-in module that puts create-issue, add-comment and forward-to-JEMH commands on
 * mail ribbon tabs, mail context menus, command bars and a backstage tab, all built and wired in
 * InitializeComponent. Each of the three mail commands, from whichever surface, ends in
 * CreateJiraIssue, AddJiraComment or ForwardMailToJEMH with a server index read from the clicked
 * button's Tag. Each of those methods resolves the mail item from the click context and checks
 * that server's connection settings through isConnectionSettingComplete, which opens the profile
 * form when they are incomplete. Dynamic menus list one button per configured server, and
 * PropertyChanging handlers switch between single buttons and those menus by server count. The
 * settings they all read are loaded in AddinInitialize.
 */
using AddinExpress.MSO;
using Microsoft.Office.Interop.Outlook;
using NLog;
using outlook2jira.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace outlook2jira
{

    [Guid("71EA6BBB-E9AA-434B-BE3D-8D9C9D007626")]
    [ProgId("o2jexpress.AddinModule")]
    public class Outlook2Jira : AddinExpress.MSO.ADXAddinModule
    {
        /// <summary>
        /// Settings shared by every handler below; it stays null until AddinInitialize assigns
        /// O2JSettings.Settings.
        /// </summary>
        private outlook2jira.Settings.O2JSettings _userProperties;

        private static Logger _logger;

        /// <summary>
        /// Read once at startup from the settings, so later changes to the logging option do not
        /// reach this instance.
        /// </summary>
        private bool _logging = false;

        /// <summary>
        /// A single reused profile form: the connection-settings handlers and
        /// isConnectionSettingComplete create it only when it is absent or disposed, then show it
        /// and bring it to the front.
        /// </summary>
        private ConfigProfiles _formConfigProfiles;

        /// <summary>
        /// Kept like the profile form, so while a create dialog is open a new create command brings
        /// that dialog forward instead of opening a second one.
        /// </summary>
        private CreateIssueDialog _formCreateIssueDialog;

        /// <summary>
        /// Reused the same way as the create dialog.
        /// </summary>
        private AddCommentDialog _formAddCommentDialog;

        private ADXRibbonTab adxRibbonTabO2JTabMail;

        private ADXRibbonContextMenu adxContextMenu;

        private ADXRibbonButton adxRibbonButtonContextCreateIssue;

        private ADXRibbonButton adxRibbonButtonContextAddComment;

        private ADXRibbonGroup adxRibbonButtonGroupJiraTasks;

        private ADXRibbonButton adxRibbonButtonExplorerCreateIssue;

        private ADXRibbonButton adxRibbonButtonExplorerAddComment;

        private ADXContextMenu adxContextMenu2007;

        private ADXCommandBarButton adxCommandBarButtonContext2007CreateIssue;

        private ADXCommandBarButton adxCommandBarButtonContext2007AddComment;

        private ADXOlExplorerMainMenu adxOlExplorerMainMenu2007;

        private ADXCommandBarPopup adxCommandBarPopup2007;

        private ADXCommandBarButton adxCommandBarButton2007_ConnectionSettings;

        private ADXCommandBarButton adxCommandBarButton2007About;

        private ADXRibbonButton adxRibbonButtonContextForwardToJEMH;

        private ADXCommandBarButton adxCommandBarButtonContext2007ForwardJEMH;

        internal System.Windows.Forms.ImageList o2jImages_2020_32;

        private ADXRibbonButton adxRibbonButtonExplorerForwardJEMH;

        internal System.Windows.Forms.ImageList o2jImages_2020_16;

        private ADXRibbonMenu adxRibbonMenuDynamicCreateIssue;

        private ADXRibbonMenuSeparator adxRibbonMenuSeparator1;

        private ADXRibbonMenu adxRibbonMenuDynamicAddComment;

        private ADXRibbonMenu adxRibbonMenuDynamicJemh;

        internal System.Windows.Forms.ImageList o2jImages_2020_64;

        private ADXBackstageView adxBackstageViewJira;

        private ADXBackstageTab adxBackstageTabjira;

        private ADXBackstageGroup adxBackstageGroupUserPreferences;

        private ADXBackstageRegularButton adxBackstageRegularButtonConnection;

        private ADXBackstageLabelControl adxBackstageLabelControl1;

        private ADXBackstageRegularButton adxBackstageRegularButton1;

        private ADXBackstageGroup adxBackstageGroup1;

        internal System.Windows.Forms.ImageList o2jImages_2020_128;

        private ADXBackstageGroup adxBackstageGroupDocumentation;

        private ADXBackstageRegularButton adxBackstageRegularButtonDocumentation;

        private ADXBackstageLabelControl adxBackstageLabelControl2;

        internal System.Windows.Forms.ImageList o2jImages_2020_256;

        private ADXBackstageGroup adxBackstageGroupAbout;

        private ADXBackstageRegularButton adxBackstageRegularButtonAbout;

        private ADXBackstageLabelControl adxBackstageLabelControl3;

        private ADXRibbonTab adxRibbonTabO2JReadMessage;

        private ADXRibbonGroup adxRibbonGroup2;

        private ADXRibbonButton adxRibbonButtonExplorerCreateIssueRead;

        private ADXRibbonButton adxRibbonButtonExplorerAddCommentRead;

        private ADXRibbonButton adxRibbonButtonExplorerForwardJEMHRead;

        private System.ComponentModel.IContainer components;

        public static Outlook2Jira CurrentInstance
        {
            get
            {
                // The `as` cast yields null when the running module is not an Outlook2Jira.
                return ADXAddinModule.CurrentInstance as Outlook2Jira;
            }
        }

        public Microsoft.Office.Interop.Outlook._Application OutlookApp
        {
            get
            {
                // Null when the host object is not an Outlook application.
                return base.HostApplication as Microsoft.Office.Interop.Outlook._Application;
            }
        }

        public Outlook2Jira()
        {
            // Runs before InitializeComponent and before any form is built, so forms created later
            // pick up visual styles.
            System.Windows.Forms.Application.EnableVisualStyles();
            this.InitializeComponent();
        }

        /// <summary>
        /// Order matters: storage properties are prepared first, and any failure there is swallowed
        /// so startup continues; then the settings, logger and logging flag are set, and later
        /// handlers rely on them.
        /// </summary>
        private void Outlook2Jira_AddinInitialize(object sender, EventArgs e)
        {
            try
            {
                StorageItemHandler.Instance.initializeProperties(this.OutlookApp);
            }
            catch
            {
            }
            this._userProperties = O2JSettings.Settings;
            Outlook2Jira._logger = LogManager.GetCurrentClassLogger();
            this._logging = this._userProperties.isLogging();
            if (this._logging)
            {
                Outlook2Jira._logger.Debug("Add-in Startup");
            }
            // For host major version 14 or higher, both command-bar menus have UseForRibbon turned
            // off, which overrides the true set on the main menu in InitializeComponent; lower
            // versions keep the designer values.
            if (base.HostMajorVersion >= 14)
            {
                this.adxContextMenu2007.UseForRibbon = false;
                this.adxOlExplorerMainMenu2007.UseForRibbon = false;
            }
        }

        /// <summary>
        /// Called during COM registration with the module type and handed to the Add-in Express
        /// registration routine.
        /// </summary>
        [ComRegisterFunction]
        public static void AddinRegister(Type t)
        {
            ADXAddinModule.ADXRegister(t);
        }

        [ComUnregisterFunction]
        public static void AddinUnregister(Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }

        /// <summary>
        /// Wired to the static context create-issue button, and it sets four controls at once. With
        /// more than one server the per-server menus replace the single buttons; with zero or one
        /// server the single buttons show. Any exception, such as settings that are not yet loaded,
        /// leaves visibility unchanged.
        /// </summary>
        private void adxRibbonButtonContextCreateIssue_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            try
            {
                if (this._userProperties.Servers.Count > 1)
                {
                    this.adxRibbonButtonContextCreateIssue.Visible = false;
                    this.adxRibbonButtonContextAddComment.Visible = false;
                    this.adxRibbonMenuDynamicCreateIssue.Visible = true;
                    this.adxRibbonMenuDynamicAddComment.Visible = true;
                }
                else
                {
                    this.adxRibbonButtonContextCreateIssue.Visible = true;
                    this.adxRibbonButtonContextAddComment.Visible = true;
                    this.adxRibbonMenuDynamicCreateIssue.Visible = false;
                    this.adxRibbonMenuDynamicAddComment.Visible = false;
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void adxRibbonButtonForwardToJEMH_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            try
            {
                // A lazy query that each Count() call enumerates again.
                IEnumerable<Server> servers = 
                    from server in this._userProperties.Servers
                    where server.IsJemhActivated
                    select server;
                // Example: three servers with only the second activated skip both branches and
                // reach the final one, so the single context button shows and the per-server JEMH
                // menu stays hidden.
                if (servers.Count() == 0)
                {
                    this.adxRibbonButtonContextForwardToJEMH.Visible = false;
                    this.adxRibbonButtonExplorerForwardJEMH.Visible = false;
                    this.adxRibbonButtonExplorerForwardJEMHRead.Visible = false;
                    this.adxRibbonMenuDynamicJemh.Visible = false;
                }
                else if (servers.Count() > 1)
                {
                    this.adxRibbonButtonContextForwardToJEMH.Visible = false;
                    this.adxRibbonButtonExplorerForwardJEMH.Visible = true;
                    this.adxRibbonButtonExplorerForwardJEMHRead.Visible = true;
                    this.adxRibbonMenuDynamicJemh.Visible = true;
                }
                else
                {
                    this.adxRibbonButtonContextForwardToJEMH.Visible = true;
                    this.adxRibbonButtonExplorerForwardJEMH.Visible = true;
                    this.adxRibbonButtonExplorerForwardJEMHRead.Visible = true;
                    this.adxRibbonMenuDynamicJemh.Visible = false;
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void adxCommandBarButton2007_ConnectionSettings_Click(object sender)
        {
            if (this._formConfigProfiles == null || this._formConfigProfiles.IsDisposed)
            {
                this._formConfigProfiles = new ConfigProfiles();
            }
            this._formConfigProfiles.Show();
            this._formConfigProfiles.BringToFront();
        }

        private void adxCommandBarButton2007About_Click(object sender)
        {
            // Shown modally here, whereas the backstage About button opens the same form
            // modelessly.
            AboutO2J aboutO2J = new AboutO2J();
            aboutO2J.ShowDialog();
        }

        private void adxBackstageRegularButtonConnection_OnClick(object sender, IRibbonControl control)
        {
            if (this._formConfigProfiles == null || this._formConfigProfiles.IsDisposed)
            {
                this._formConfigProfiles = new ConfigProfiles();
            }
            this._formConfigProfiles.Show();
            this._formConfigProfiles.BringToFront();
        }

        private void adxBackstageRegularButtonDocumentation_OnClick(object sender, IRibbonControl control)
        {
            // Hands the documentation address to the shell, which opens it with the default
            // handler.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://documentation.vendor.example/tool/latest"));
        }

        private void adxBackstageRegularButtonAbout_OnClick(object sender, IRibbonControl control)
        {
            AboutO2J aboutO2J = new AboutO2J();
            aboutO2J.Show();
        }

        private void CreateJiraIssue_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // Tag carries the server index that the action uses; the cast assumes every wired
            // sender is an ADXRibbonButton.
            int tag = ((ADXRibbonButton)sender).Tag;
            this.CreateJiraIssue(control.Context, tag);
        }

        private void AddJiraComment_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            int tag = ((ADXRibbonButton)sender).Tag;
            this.AddJiraComment(control.Context, tag);
        }

        private void ForwardMailToJEMH_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            int tag = ((ADXRibbonButton)sender).Tag;
            this.ForwardMailToJEMH(control.Context, tag);
        }

        private void adxRibbonMenuDynamicCreateIssue_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
        {
            // Clearing first means each build starts from an empty menu, so buttons from an
            // earlier build are not kept.
            e.Clear();
            // Counts positions in Servers, which become the Tag that AddJiraComment and the other
            // actions index by.
            int index = 0;
            foreach (Server server in this._userProperties.Servers)
            {
                ADXRibbonButton ribbonButton = new ADXRibbonButton()
                {
                    Id = "adxContextMenuDynCreate_" + index
                };
                ribbonButton.Tag = index;
                ribbonButton.Caption = server.Name;
                // Index 7 selects the eighth image of the 16-pixel list built in
                // InitializeComponent.
                ribbonButton.Image = 7;
                ribbonButton.ImageList = this.o2jImages_2020_16;
                ribbonButton.ImageTransparentColor = System.Drawing.Color.Transparent;
                ribbonButton.Ribbons = (AddinExpress.MSO.ADXRibbons)16777217u;
                ribbonButton.OnClick += new ADXRibbonOnAction_EventHandler(this.CreateJiraIssue_OnClick);
                e.AddControl(ribbonButton);
                index++;
            }
        }

        private void adxRibbonMenuDynamicAddComment_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
        {
            e.Clear();
            int index = 0;
            foreach (Server server in this._userProperties.Servers)
            {
                ADXRibbonButton ribbonButton = new ADXRibbonButton()
                {
                    Id = "adxContextMenuDynComment_" + index
                };
                ribbonButton.Tag = index;
                ribbonButton.Caption = server.Name;
                ribbonButton.Image = 7;
                ribbonButton.ImageList = this.o2jImages_2020_16;
                ribbonButton.ImageTransparentColor = System.Drawing.Color.Transparent;
                ribbonButton.Ribbons = (AddinExpress.MSO.ADXRibbons)16777217u;
                ribbonButton.OnClick += new ADXRibbonOnAction_EventHandler(this.AddJiraComment_OnClick);
                e.AddControl(ribbonButton);
                index++;
            }
        }

        private void adxRibbonMenuDynamicJemh_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
        {
            e.Clear();
            int index = 0;
            foreach (Server server in this._userProperties.Servers)
            {
                // Only activated servers get a button, but index still advances for skipped ones,
                // so Tag stays equal to the server's position in Servers.
                if (server.IsJemhActivated)
                {
                    ADXRibbonButton ribbonButton = new ADXRibbonButton()
                    {
                        Id = "adxContextMenuDynJemh_" + index
                    };
                    ribbonButton.Tag = index;
                    ribbonButton.Caption = server.Name;
                    ribbonButton.Image = 7;
                    ribbonButton.ImageList = this.o2jImages_2020_16;
                    ribbonButton.ImageTransparentColor = System.Drawing.Color.Transparent;
                    ribbonButton.Ribbons = (AddinExpress.MSO.ADXRibbons)16777217u;
                    ribbonButton.OnClick += new ADXRibbonOnAction_EventHandler(this.ForwardMailToJEMH_OnClick);
                    e.AddControl(ribbonButton);
                }
                // Example: servers [A (not activated), B (activated)] yield one button for B with
                // Tag 1 and Id "adxContextMenuDynJemh_1".
                index++;
            }
        }

        private void adxCommandBarButton2007CreateJiraIssue_Click(object sender)
        {
            // the command-bar buttons stand for the first profile, as the static ribbon buttons do
            int tag = 0;
            // Command-bar clicks supply no ribbon context, so the active explorer window is passed
            // to GetMailItemFromContext instead.
            this.CreateJiraIssue(this.OutlookApp.ActiveExplorer(), tag);
        }

        private void adxCommandBarButton2007AddComment_Click(object sender)
        {
            int tag = 0;
            this.AddJiraComment(this.OutlookApp.ActiveExplorer(), tag);
        }

        private void adxCommandBarButton2007ForwardJEMH_Click(object sender)
        {
            int tag = 0;
            this.ForwardMailToJEMH(this.OutlookApp.ActiveExplorer(), tag);
        }

        private void CreateJiraIssue(object context, int index)
        {
            // When no mail item is found, the && short-circuits and nothing happens: no settings
            // check and no form.
            Microsoft.Office.Interop.Outlook.MailItem mailItemFromContext = O2JUtils.GetMailItemFromContext(context);
            if (mailItemFromContext != null && this.isConnectionSettingComplete(index))
            {
                // An existing undisposed dialog is only shown again, keeping the mail item it was
                // built with; the item fetched in this call is not passed to it.
                if (this._formCreateIssueDialog == null || this._formCreateIssueDialog.IsDisposed)
                {
                    this._formCreateIssueDialog = new CreateIssueDialog(mailItemFromContext, index);
                }
                this._formCreateIssueDialog.Show();
                this._formCreateIssueDialog.BringToFront();
                // Each call adds its own handler, which releases this call's mail item when the
                // dialog is disposed.
                this._formCreateIssueDialog.Disposed += delegate (object sender, EventArgs args)
                {
                    Marshal.ReleaseComObject(mailItemFromContext);
                };
            }
        }

        private void AddJiraComment(object context, int index)
        {
            // Same flow as CreateJiraIssue, using the comment dialog.
            Microsoft.Office.Interop.Outlook.MailItem mailItemFromContext = O2JUtils.GetMailItemFromContext(context);
            if (mailItemFromContext != null && this.isConnectionSettingComplete(index))
            {
                if (this._formAddCommentDialog == null || this._formAddCommentDialog.IsDisposed)
                {
                    this._formAddCommentDialog = new AddCommentDialog(mailItemFromContext, index);
                }
                this._formAddCommentDialog.Show();
                this._formAddCommentDialog.BringToFront();
                this._formAddCommentDialog.Disposed += delegate (object sender, EventArgs args)
                {
                    Marshal.ReleaseComObject(mailItemFromContext);
                };
            }
        }

        private void ForwardMailToJEMH(object context, int index)
        {
            Microsoft.Office.Interop.Outlook.MailItem mailItemFromContext = O2JUtils.GetMailItemFromContext(context);
            if (mailItemFromContext != null && this.isConnectionSettingComplete(index))
            {
                // A server with a default JEMH profile forwards directly, while one without it
                // asks the user to pick a profile.
                string jemhDefaultProfileId = this._userProperties.getJEMHDefaultProfileId(index);
                if (string.IsNullOrEmpty(jemhDefaultProfileId))
                {
                    SelectJEMHProfile selectJEMHProfile = new SelectJEMHProfile(mailItemFromContext, index);
                    // The dialog is opened only if it did not dispose itself while being built and
                    // it loaded at least one profile; otherwise the command ends silently.
                    if (!selectJEMHProfile.IsDisposed && selectJEMHProfile._jemhProfiles != null && selectJEMHProfile._jemhProfiles.Count > 0)
                    {
                        selectJEMHProfile.ShowDialog();
                    }
                    // A form shown with ShowDialog is not disposed on close, so it is disposed
                    // here whether or not it was shown.
                    selectJEMHProfile.Dispose();
                }
                else
                {
                    O2JUtils.forwardMailToJEMH(mailItemFromContext, jemhDefaultProfileId, index);
                }
                // Both branches finish synchronously, since the picker is modal, so the mail item
                // can be released right away, unlike the dialogs that release it on Disposed.
                Marshal.ReleaseComObject(mailItemFromContext);
            }
        }

        private bool isConnectionSettingComplete(int index)
        {
            // All four must hold: the index is within Servers, the URL is set, the API token (Jira
            // Cloud) or the password (otherwise) is set, and the username is set. Example: one
            // server with index 1 fails the first test, since Count 1 is not greater than 1.
            if (this._userProperties.Servers.Count > index && !string.IsNullOrEmpty(this._userProperties.getJiraUrl(index)) && !string.IsNullOrEmpty(this._userProperties.isJiraCloud(index) ? this._userProperties.getJiraApiToken(index) : this._userProperties.getJiraPassword(index)) && !string.IsNullOrEmpty(this._userProperties.getJiraUsername(index)))
            {
                return true;
            }
            // Failing the check has a side effect: the profile form opens so the user can complete
            // the settings, and the caller gets false.
            if (this._formConfigProfiles == null || this._formConfigProfiles.IsDisposed)
            {
                this._formConfigProfiles = new ConfigProfiles();
            }
            this._formConfigProfiles.Show();
            this._formConfigProfiles.BringToFront();
            return false;
        }

        /// <summary>
        /// Builds every UI surface: mail and read-message ribbon tabs, a ribbon context menu with
        /// static buttons and dynamic per-server menus, command-bar context and main menus, and a
        /// backstage tab. Image numbers index into the image lists whose key names are set here.
        /// AddinInitialize is hooked last.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(Outlook2Jira));
            this.adxRibbonTabO2JTabMail = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonButtonGroupJiraTasks = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonExplorerCreateIssue = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.o2jImages_2020_32 = new System.Windows.Forms.ImageList(this.components);
            this.adxRibbonButtonExplorerAddComment = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonExplorerForwardJEMH = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.o2jImages_2020_64 = new System.Windows.Forms.ImageList(this.components);
            this.o2jImages_2020_16 = new System.Windows.Forms.ImageList(this.components);
            this.adxContextMenu = new AddinExpress.MSO.ADXRibbonContextMenu(this.components);
            this.adxRibbonMenuSeparator1 = new AddinExpress.MSO.ADXRibbonMenuSeparator(this.components);
            this.adxRibbonButtonContextCreateIssue = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonMenuDynamicCreateIssue = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButtonContextAddComment = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonMenuDynamicAddComment = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRibbonButtonContextForwardToJEMH = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonMenuDynamicJemh = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxContextMenu2007 = new AddinExpress.MSO.ADXContextMenu(this.components);
            this.adxCommandBarButtonContext2007CreateIssue = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButtonContext2007AddComment = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButtonContext2007ForwardJEMH = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxOlExplorerMainMenu2007 = new AddinExpress.MSO.ADXOlExplorerMainMenu(this.components);
            this.adxCommandBarPopup2007 = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxCommandBarButton2007_ConnectionSettings = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButton2007About = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxBackstageViewJira = new AddinExpress.MSO.ADXBackstageView(this.components);
            this.adxBackstageTabjira = new AddinExpress.MSO.ADXBackstageTab(this.components);
            this.adxBackstageGroupUserPreferences = new AddinExpress.MSO.ADXBackstageGroup(this.components);
            this.adxBackstageRegularButtonConnection = new AddinExpress.MSO.ADXBackstageRegularButton(this.components);
            this.o2jImages_2020_128 = new System.Windows.Forms.ImageList(this.components);
            this.adxBackstageLabelControl1 = new AddinExpress.MSO.ADXBackstageLabelControl(this.components);
            this.adxBackstageGroupDocumentation = new AddinExpress.MSO.ADXBackstageGroup(this.components);
            this.adxBackstageRegularButtonDocumentation = new AddinExpress.MSO.ADXBackstageRegularButton(this.components);
            this.adxBackstageLabelControl2 = new AddinExpress.MSO.ADXBackstageLabelControl(this.components);
            this.adxBackstageGroupAbout = new AddinExpress.MSO.ADXBackstageGroup(this.components);
            this.adxBackstageRegularButtonAbout = new AddinExpress.MSO.ADXBackstageRegularButton(this.components);
            this.adxBackstageLabelControl3 = new AddinExpress.MSO.ADXBackstageLabelControl(this.components);
            this.adxBackstageRegularButton1 = new AddinExpress.MSO.ADXBackstageRegularButton(this.components);
            this.adxBackstageGroup1 = new AddinExpress.MSO.ADXBackstageGroup(this.components);
            this.o2jImages_2020_256 = new System.Windows.Forms.ImageList(this.components);
            this.adxRibbonTabO2JReadMessage = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup2 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonExplorerCreateIssueRead = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonExplorerAddCommentRead = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonExplorerForwardJEMHRead = new AddinExpress.MSO.ADXRibbonButton(this.components);


            componentResourceManager.ApplyResources(this.adxRibbonTabO2JTabMail, "adxRibbonTabO2JTabMail");
            this.adxRibbonTabO2JTabMail.Controls.Add(this.adxRibbonButtonGroupJiraTasks);
            this.adxRibbonTabO2JTabMail.Id = "adxRibbonTab_o2jTabMail";
            this.adxRibbonTabO2JTabMail.IdMso = "TabMail";
            this.adxRibbonTabO2JTabMail.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;


            this.adxRibbonButtonGroupJiraTasks.AutoScale = true;
            componentResourceManager.ApplyResources(this.adxRibbonButtonGroupJiraTasks, "adxRibbonButtonGroupJiraTasks");
            this.adxRibbonButtonGroupJiraTasks.Controls.Add(this.adxRibbonButtonExplorerCreateIssue);
            this.adxRibbonButtonGroupJiraTasks.Controls.Add(this.adxRibbonButtonExplorerAddComment);
            this.adxRibbonButtonGroupJiraTasks.Controls.Add(this.adxRibbonButtonExplorerForwardJEMH);
            this.adxRibbonButtonGroupJiraTasks.Id = "adxRibbonGroup_899891f4571e44c0b9c747d2267fcf82";
            this.adxRibbonButtonGroupJiraTasks.Image = 0;
            this.adxRibbonButtonGroupJiraTasks.ImageList = this.o2jImages_2020_64;
            this.adxRibbonButtonGroupJiraTasks.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonGroupJiraTasks.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;



            componentResourceManager.ApplyResources(this.adxRibbonButtonExplorerCreateIssue, "adxRibbonButtonExplorerCreateIssue");
            this.adxRibbonButtonExplorerCreateIssue.Id = "adxRibbonButton_3293b1def91a4b0b963b98fff862060f";
            this.adxRibbonButtonExplorerCreateIssue.Image = 1;
            this.adxRibbonButtonExplorerCreateIssue.ImageList = this.o2jImages_2020_32;
            this.adxRibbonButtonExplorerCreateIssue.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonExplorerCreateIssue.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.adxRibbonButtonExplorerCreateIssue.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonExplorerCreateIssue.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.CreateJiraIssue_OnClick);


            this.o2jImages_2020_32.ImageStream = (System.Windows.Forms.ImageListStreamer)componentResourceManager.GetObject("o2jImages_2020_32.ImageStream");
            this.o2jImages_2020_32.TransparentColor = System.Drawing.Color.Transparent;
            this.o2jImages_2020_32.Images.SetKeyName(0, "o2j_comment_2020_32.png");
            this.o2jImages_2020_32.Images.SetKeyName(1, "o2j_create_2020_32.png");
            this.o2jImages_2020_32.Images.SetKeyName(2, "o2j_jemh32.png");
            this.o2jImages_2020_32.Images.SetKeyName(3, "toifj2019_32x32.png");
            componentResourceManager.ApplyResources(this.adxRibbonButtonExplorerAddComment, "adxRibbonButtonExplorerAddComment");
            this.adxRibbonButtonExplorerAddComment.Id = "adxRibbonButton_0406d6eec7824a2d87a91bdd8b7e0d48";
            this.adxRibbonButtonExplorerAddComment.Image = 0;
            this.adxRibbonButtonExplorerAddComment.ImageList = this.o2jImages_2020_32;
            this.adxRibbonButtonExplorerAddComment.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonExplorerAddComment.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.adxRibbonButtonExplorerAddComment.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonExplorerAddComment.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.AddJiraComment_OnClick);

            componentResourceManager.ApplyResources(this.adxRibbonButtonExplorerForwardJEMH, "adxRibbonButtonExplorerForwardJEMH");
            this.adxRibbonButtonExplorerForwardJEMH.Id = "adxRibbonButton_872f767def354096b148adb40ef84b34";
            this.adxRibbonButtonExplorerForwardJEMH.Image = 2;
            this.adxRibbonButtonExplorerForwardJEMH.ImageList = this.o2jImages_2020_32;
            this.adxRibbonButtonExplorerForwardJEMH.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonExplorerForwardJEMH.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.adxRibbonButtonExplorerForwardJEMH.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonExplorerForwardJEMH.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.ForwardMailToJEMH_OnClick);
            this.adxRibbonButtonExplorerForwardJEMH.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonButtonForwardToJEMH_PropertyChanging);

            this.o2jImages_2020_64.ImageStream = (System.Windows.Forms.ImageListStreamer)componentResourceManager.GetObject("o2jImages_2020_64.ImageStream");
            this.o2jImages_2020_64.TransparentColor = System.Drawing.Color.Transparent;
            this.o2jImages_2020_64.Images.SetKeyName(0, "toifj2019_64x64.png");
            this.o2jImages_2020_16.ImageStream = (System.Windows.Forms.ImageListStreamer)componentResourceManager.GetObject("o2jImages_2020_16.ImageStream");
            this.o2jImages_2020_16.TransparentColor = System.Drawing.Color.Transparent;
            this.o2jImages_2020_16.Images.SetKeyName(0, "o2j_comment_2020_16.png");
            this.o2jImages_2020_16.Images.SetKeyName(1, "o2j_create_2020_16.png");
            this.o2jImages_2020_16.Images.SetKeyName(2, "o2j_jemh16.png");
            this.o2jImages_2020_16.Images.SetKeyName(3, "tool_icon16.png");
            this.o2jImages_2020_16.Images.SetKeyName(4, "StatusInformation_exp_16x.png");
            this.o2jImages_2020_16.Images.SetKeyName(5, "Connect_16x.png");
            this.o2jImages_2020_16.Images.SetKeyName(6, "ConnectToRemoteServer_16x.png");
            this.o2jImages_2020_16.Images.SetKeyName(7, "Next_16x.png");

            this.adxContextMenu.ContextMenuNames.AddRange(new string[]
            {
                "Outlook.Explorer.ContextMenuMailItem",
                "Outlook.Mail.Read.ContextMenuReadOnlyMailText",
                "Outlook.Explorer.ContextMenuReadOnlyMailText"
            });
            this.adxContextMenu.Controls.Add(this.adxRibbonMenuSeparator1);
            this.adxContextMenu.Controls.Add(this.adxRibbonButtonContextCreateIssue);
            this.adxContextMenu.Controls.Add(this.adxRibbonMenuDynamicCreateIssue);
            this.adxContextMenu.Controls.Add(this.adxRibbonButtonContextAddComment);
            this.adxContextMenu.Controls.Add(this.adxRibbonMenuDynamicAddComment);
            this.adxContextMenu.Controls.Add(this.adxRibbonButtonContextForwardToJEMH);
            this.adxContextMenu.Controls.Add(this.adxRibbonMenuDynamicJemh);
            this.adxContextMenu.Ribbons = (AddinExpress.MSO.ADXRibbons)17930243u;
            componentResourceManager.ApplyResources(this.adxRibbonMenuSeparator1, "adxRibbonMenuSeparator1");
            this.adxRibbonMenuSeparator1.Id = "adxRibbonMenuSeparator_138d617f60a440b3961735be4de9191a";
            this.adxRibbonMenuSeparator1.Ribbons = (AddinExpress.MSO.ADXRibbons)17930243u;
            componentResourceManager.ApplyResources(this.adxRibbonButtonContextCreateIssue, "adxRibbonButtonContextCreateIssue");
            this.adxRibbonButtonContextCreateIssue.Id = "adxRibbonButton_1edf8eb97c11482e91bbc66008cabc2d";
            this.adxRibbonButtonContextCreateIssue.Image = 1;
            this.adxRibbonButtonContextCreateIssue.ImageList = this.o2jImages_2020_16;
            this.adxRibbonButtonContextCreateIssue.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonContextCreateIssue.Ribbons = (AddinExpress.MSO.ADXRibbons)17930243u;
            this.adxRibbonButtonContextCreateIssue.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.CreateJiraIssue_OnClick);
            this.adxRibbonButtonContextCreateIssue.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonButtonContextCreateIssue_PropertyChanging);
            componentResourceManager.ApplyResources(this.adxRibbonMenuDynamicCreateIssue, "adxRibbonMenuDynamicCreateIssue");
            this.adxRibbonMenuDynamicCreateIssue.Dynamic = true;
            this.adxRibbonMenuDynamicCreateIssue.Id = "adxRibbonMenu_a4bcce3727644b7c9ea2336e054460b3";
            this.adxRibbonMenuDynamicCreateIssue.Image = 1;
            this.adxRibbonMenuDynamicCreateIssue.ImageList = this.o2jImages_2020_16;
            this.adxRibbonMenuDynamicCreateIssue.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenuDynamicCreateIssue.Ribbons = (AddinExpress.MSO.ADXRibbons)17930243u;
            this.adxRibbonMenuDynamicCreateIssue.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenuDynamicCreateIssue_OnCreate);
            componentResourceManager.ApplyResources(this.adxRibbonButtonContextAddComment, "adxRibbonButtonContextAddComment");
            this.adxRibbonButtonContextAddComment.Id = "adxRibbonButton_5b5486b612e341d8acf6e810608f41dd";
            this.adxRibbonButtonContextAddComment.Image = 0;
            this.adxRibbonButtonContextAddComment.ImageList = this.o2jImages_2020_16;
            this.adxRibbonButtonContextAddComment.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonContextAddComment.Ribbons = (AddinExpress.MSO.ADXRibbons)17930243u;
            this.adxRibbonButtonContextAddComment.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.AddJiraComment_OnClick);
            componentResourceManager.ApplyResources(this.adxRibbonMenuDynamicAddComment, "adxRibbonMenuDynamicAddComment");
            this.adxRibbonMenuDynamicAddComment.Dynamic = true;
            this.adxRibbonMenuDynamicAddComment.Id = "adxRibbonMenu_2e9e91e503f94a0ea84656122e1fa203";
            this.adxRibbonMenuDynamicAddComment.Image = 0;
            this.adxRibbonMenuDynamicAddComment.ImageList = this.o2jImages_2020_16;
            this.adxRibbonMenuDynamicAddComment.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenuDynamicAddComment.Ribbons = (AddinExpress.MSO.ADXRibbons)17930243u;
            this.adxRibbonMenuDynamicAddComment.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenuDynamicAddComment_OnCreate);
            componentResourceManager.ApplyResources(this.adxRibbonButtonContextForwardToJEMH, "adxRibbonButtonContextForwardToJEMH");
            this.adxRibbonButtonContextForwardToJEMH.Id = "adxRibbonButton_590a64fc444343e38fbdfdcb1c744dbf";
            this.adxRibbonButtonContextForwardToJEMH.Image = 2;
            this.adxRibbonButtonContextForwardToJEMH.ImageList = this.o2jImages_2020_16;
            this.adxRibbonButtonContextForwardToJEMH.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonContextForwardToJEMH.Ribbons = (AddinExpress.MSO.ADXRibbons)17930243u;
            this.adxRibbonButtonContextForwardToJEMH.Visible = false;
            this.adxRibbonButtonContextForwardToJEMH.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.ForwardMailToJEMH_OnClick);
            componentResourceManager.ApplyResources(this.adxRibbonMenuDynamicJemh, "adxRibbonMenuDynamicJemh");
            this.adxRibbonMenuDynamicJemh.Dynamic = true;
            this.adxRibbonMenuDynamicJemh.Id = "adxRibbonMenu_6b480f4e8b7d444195fd7bbb00f04b1d";
            this.adxRibbonMenuDynamicJemh.Image = 2;
            this.adxRibbonMenuDynamicJemh.ImageList = this.o2jImages_2020_16;
            this.adxRibbonMenuDynamicJemh.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenuDynamicJemh.Ribbons = (AddinExpress.MSO.ADXRibbons)17930243u;
            this.adxRibbonMenuDynamicJemh.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRibbonMenuDynamicJemh_OnCreate);

            componentResourceManager.ApplyResources(this.adxContextMenu2007, "adxContextMenu2007");
            this.adxContextMenu2007.CommandBarTag = "10ac3a7e-2a6a-49b6-b56d-2f0a7be46c20";
            this.adxContextMenu2007.Controls.Add(this.adxCommandBarButtonContext2007CreateIssue);
            this.adxContextMenu2007.Controls.Add(this.adxCommandBarButtonContext2007AddComment);
            this.adxContextMenu2007.Controls.Add(this.adxCommandBarButtonContext2007ForwardJEMH);
            this.adxContextMenu2007.SupportedApp = (AddinExpress.MSO.ADXOfficeHostApp)4;
            this.adxContextMenu2007.SupportedApps = (AddinExpress.MSO.ADXOfficeHostApp)4;
            this.adxContextMenu2007.Temporary = true;
            this.adxContextMenu2007.UpdateCounter = 14;
            componentResourceManager.ApplyResources(this.adxCommandBarButtonContext2007CreateIssue, "adxCommandBarButtonContext2007CreateIssue");
            this.adxCommandBarButtonContext2007CreateIssue.ControlTag = "61a0f3e6-7ae8-48c1-a75c-08541801124e";
            this.adxCommandBarButtonContext2007CreateIssue.Image = 1;
            this.adxCommandBarButtonContext2007CreateIssue.ImageList = this.o2jImages_2020_16;
            this.adxCommandBarButtonContext2007CreateIssue.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButtonContext2007CreateIssue.Style = (AddinExpress.MSO.ADXMsoButtonStyle)3;
            this.adxCommandBarButtonContext2007CreateIssue.Temporary = true;
            this.adxCommandBarButtonContext2007CreateIssue.UpdateCounter = 19;
            this.adxCommandBarButtonContext2007CreateIssue.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton2007CreateJiraIssue_Click);
            componentResourceManager.ApplyResources(this.adxCommandBarButtonContext2007AddComment, "adxCommandBarButtonContext2007AddComment");
            this.adxCommandBarButtonContext2007AddComment.ControlTag = "c855f6dc-4719-4c0e-a1ba-a7515cc2502b";
            this.adxCommandBarButtonContext2007AddComment.Image = 0;
            this.adxCommandBarButtonContext2007AddComment.ImageList = this.o2jImages_2020_16;
            this.adxCommandBarButtonContext2007AddComment.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButtonContext2007AddComment.Style = (AddinExpress.MSO.ADXMsoButtonStyle)3;
            this.adxCommandBarButtonContext2007AddComment.Temporary = true;
            this.adxCommandBarButtonContext2007AddComment.UpdateCounter = 19;
            this.adxCommandBarButtonContext2007AddComment.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton2007AddComment_Click);
            componentResourceManager.ApplyResources(this.adxCommandBarButtonContext2007ForwardJEMH, "adxCommandBarButtonContext2007ForwardJEMH");
            this.adxCommandBarButtonContext2007ForwardJEMH.ControlTag = "ccc443b6-21ef-4bce-97db-e61ba42ceeed";
            this.adxCommandBarButtonContext2007ForwardJEMH.Image = 2;
            this.adxCommandBarButtonContext2007ForwardJEMH.ImageList = this.o2jImages_2020_16;
            this.adxCommandBarButtonContext2007ForwardJEMH.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButtonContext2007ForwardJEMH.Style = (AddinExpress.MSO.ADXMsoButtonStyle)3;
            this.adxCommandBarButtonContext2007ForwardJEMH.Temporary = true;
            this.adxCommandBarButtonContext2007ForwardJEMH.UpdateCounter = 14;
            this.adxCommandBarButtonContext2007ForwardJEMH.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton2007ForwardJEMH_Click);
            componentResourceManager.ApplyResources(this.adxOlExplorerMainMenu2007, "adxOlExplorerMainMenu2007");
            this.adxOlExplorerMainMenu2007.CommandBarTag = "2fe935ff-fb59-4b04-b6d6-20a8fc14efb2";
            this.adxOlExplorerMainMenu2007.Controls.Add(this.adxCommandBarPopup2007);
            this.adxOlExplorerMainMenu2007.Temporary = true;
            this.adxOlExplorerMainMenu2007.UpdateCounter = 7;
            this.adxOlExplorerMainMenu2007.UseForRibbon = true;
            this.adxCommandBarPopup2007.BeforeID = 30010;
            componentResourceManager.ApplyResources(this.adxCommandBarPopup2007, "adxCommandBarPopup2007");
            this.adxCommandBarPopup2007.Controls.Add(this.adxCommandBarButton2007_ConnectionSettings);
            this.adxCommandBarPopup2007.Controls.Add(this.adxCommandBarButton2007About);
            this.adxCommandBarPopup2007.ControlTag = "0f194cb5-b59f-4eb4-b4d5-6bfa85e07182";
            this.adxCommandBarPopup2007.Temporary = true;
            this.adxCommandBarPopup2007.UpdateCounter = 7;
            componentResourceManager.ApplyResources(this.adxCommandBarButton2007_ConnectionSettings, "adxCommandBarButton2007_ConnectionSettings");
            this.adxCommandBarButton2007_ConnectionSettings.ControlTag = "7aa71528-859e-48e5-9a32-5feaafb38e01";
            this.adxCommandBarButton2007_ConnectionSettings.Image = 6;
            this.adxCommandBarButton2007_ConnectionSettings.ImageList = this.o2jImages_2020_16;
            this.adxCommandBarButton2007_ConnectionSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton2007_ConnectionSettings.Style = (AddinExpress.MSO.ADXMsoButtonStyle)3;
            this.adxCommandBarButton2007_ConnectionSettings.Temporary = true;
            this.adxCommandBarButton2007_ConnectionSettings.UpdateCounter = 14;
            this.adxCommandBarButton2007_ConnectionSettings.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton2007_ConnectionSettings_Click);
            componentResourceManager.ApplyResources(this.adxCommandBarButton2007About, "adxCommandBarButton2007About");
            this.adxCommandBarButton2007About.ControlTag = "87a4685e-53a1-4247-aa87-49fb567606ea";
            this.adxCommandBarButton2007About.Image = 4;
            this.adxCommandBarButton2007About.ImageList = this.o2jImages_2020_16;
            this.adxCommandBarButton2007About.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton2007About.Style = (AddinExpress.MSO.ADXMsoButtonStyle)3;
            this.adxCommandBarButton2007About.Temporary = true;
            this.adxCommandBarButton2007About.UpdateCounter = 17;
            this.adxCommandBarButton2007About.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton2007About_Click);


            this.adxBackstageViewJira.Controls.Add(this.adxBackstageTabjira);
            this.adxBackstageViewJira.Id = "adxBackstageView_179bada617b64c21993ef7462097e199";
            this.adxBackstageViewJira.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;


            componentResourceManager.ApplyResources(this.adxBackstageTabjira, "adxBackstageTabjira");
            this.adxBackstageTabjira.FirstColumn.Add(this.adxBackstageGroupUserPreferences);
            this.adxBackstageTabjira.FirstColumn.Add(this.adxBackstageGroupDocumentation);
            this.adxBackstageTabjira.FirstColumn.Add(this.adxBackstageGroupAbout);
            this.adxBackstageTabjira.Id = "adxBackstageTab_bab8b9f51f4543388a9af37863306b66";
            this.adxBackstageTabjira.InsertBeforeIdMso = "ApplicationOptionsDialog";
            this.adxBackstageTabjira.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;


            componentResourceManager.ApplyResources(this.adxBackstageGroupUserPreferences, "adxBackstageGroupUserPreferences");
            this.adxBackstageGroupUserPreferences.Id = "adxBackstageGroup_b6809cc1669d4b2886c179d6ffeff8d7";
            this.adxBackstageGroupUserPreferences.PrimaryItem.Add(this.adxBackstageRegularButtonConnection);
            this.adxBackstageGroupUserPreferences.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.adxBackstageGroupUserPreferences.TopItems.Add(this.adxBackstageLabelControl1);
            componentResourceManager.ApplyResources(this.adxBackstageRegularButtonConnection, "adxBackstageRegularButtonConnection");
            this.adxBackstageRegularButtonConnection.Id = "adxBackstageRegularButton_e209c8f3e4ae4eddb31e4efe90191f52";
            this.adxBackstageRegularButtonConnection.Image = 1;
            this.adxBackstageRegularButtonConnection.ImageList = this.o2jImages_2020_128;
            this.adxBackstageRegularButtonConnection.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBackstageRegularButtonConnection.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.adxBackstageRegularButtonConnection.OnClick += new AddinExpress.MSO.ADXRibbonOnClick_EventHandler(this.adxBackstageRegularButtonConnection_OnClick);
            this.o2jImages_2020_128.ImageStream = (System.Windows.Forms.ImageListStreamer)componentResourceManager.GetObject("o2jImages_2020_128.ImageStream");
            this.o2jImages_2020_128.TransparentColor = System.Drawing.Color.Transparent;
            this.o2jImages_2020_128.Images.SetKeyName(0, "toifj_documentation_128.png");
            this.o2jImages_2020_128.Images.SetKeyName(1, "toifj_settings_128.png");
            componentResourceManager.ApplyResources(this.adxBackstageLabelControl1, "adxBackstageLabelControl1");
            this.adxBackstageLabelControl1.Id = "adxBackstageLabelControl_3b304d3e518b463da7ab5cfc0e4853d1";
            this.adxBackstageLabelControl1.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;


            componentResourceManager.ApplyResources(this.adxBackstageGroupDocumentation, "adxBackstageGroupDocumentation");
            this.adxBackstageGroupDocumentation.Id = "adxBackstageGroup_4f40579941dc468caf5502ac1462cd26";
            this.adxBackstageGroupDocumentation.PrimaryItem.Add(this.adxBackstageRegularButtonDocumentation);
            this.adxBackstageGroupDocumentation.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.adxBackstageGroupDocumentation.TopItems.Add(this.adxBackstageLabelControl2);
            componentResourceManager.ApplyResources(this.adxBackstageRegularButtonDocumentation, "adxBackstageRegularButtonDocumentation");
            this.adxBackstageRegularButtonDocumentation.Id = "adxBackstageRegularButton_312734f6d89d47b289deb54a6b52ee33";
            this.adxBackstageRegularButtonDocumentation.Image = 0;
            this.adxBackstageRegularButtonDocumentation.ImageList = this.o2jImages_2020_128;
            this.adxBackstageRegularButtonDocumentation.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBackstageRegularButtonDocumentation.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.adxBackstageRegularButtonDocumentation.OnClick += new AddinExpress.MSO.ADXRibbonOnClick_EventHandler(this.adxBackstageRegularButtonDocumentation_OnClick);
            componentResourceManager.ApplyResources(this.adxBackstageLabelControl2, "adxBackstageLabelControl2");
            this.adxBackstageLabelControl2.Id = "adxBackstageLabelControl_1f31d5b4363a49de88c25ee6d9826e0e";
            this.adxBackstageLabelControl2.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;


            componentResourceManager.ApplyResources(this.adxBackstageGroupAbout, "adxBackstageGroupAbout");
            this.adxBackstageGroupAbout.Id = "adxBackstageGroup_f5b7ba1df9c544ca9c71c4216193d292";
            this.adxBackstageGroupAbout.PrimaryItem.Add(this.adxBackstageRegularButtonAbout);
            this.adxBackstageGroupAbout.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.adxBackstageGroupAbout.TopItems.Add(this.adxBackstageLabelControl3);
            componentResourceManager.ApplyResources(this.adxBackstageRegularButtonAbout, "adxBackstageRegularButtonAbout");
            this.adxBackstageRegularButtonAbout.Id = "adxBackstageRegularButton_ef98833330484d048389699871a29ba0";
            this.adxBackstageRegularButtonAbout.Image = 0;
            this.adxBackstageRegularButtonAbout.ImageList = this.o2jImages_2020_64;
            this.adxBackstageRegularButtonAbout.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBackstageRegularButtonAbout.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.adxBackstageRegularButtonAbout.OnClick += new AddinExpress.MSO.ADXRibbonOnClick_EventHandler(this.adxBackstageRegularButtonAbout_OnClick);
            componentResourceManager.ApplyResources(this.adxBackstageLabelControl3, "adxBackstageLabelControl3");
            this.adxBackstageLabelControl3.Id = "adxBackstageLabelControl_ba59b512aaa043b99e196563982f33bb";
            this.adxBackstageLabelControl3.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            componentResourceManager.ApplyResources(this.adxBackstageRegularButton1, "adxBackstageRegularButton1");
            this.adxBackstageRegularButton1.Id = "adxBackstageRegularButton_d77ee91253164f80898c0aca82698625";
            this.adxBackstageRegularButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxBackstageRegularButton1.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;

            componentResourceManager.ApplyResources(this.adxBackstageGroup1, "adxBackstageGroup1");
            this.adxBackstageGroup1.Id = "adxBackstageGroup_8a621cbffab54f4c9d18dca2d20bbff8";
            this.adxBackstageGroup1.PrimaryItem.Add(this.adxBackstageRegularButton1);
            this.adxBackstageGroup1.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.o2jImages_2020_256.ImageStream = (System.Windows.Forms.ImageListStreamer)componentResourceManager.GetObject("o2jImages_2020_256.ImageStream");
            this.o2jImages_2020_256.TransparentColor = System.Drawing.Color.Transparent;
            this.o2jImages_2020_256.Images.SetKeyName(0, "toifj2019_256x256.png");
            componentResourceManager.ApplyResources(this.adxRibbonTabO2JReadMessage, "adxRibbonTabO2JReadMessage");
            this.adxRibbonTabO2JReadMessage.Controls.Add(this.adxRibbonGroup2);
            this.adxRibbonTabO2JReadMessage.Id = "adxRibbonTab_o2jReadMail";
            this.adxRibbonTabO2JReadMessage.IdMso = "TabReadMessage";
            this.adxRibbonTabO2JReadMessage.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.adxRibbonGroup2.AutoScale = true;
            componentResourceManager.ApplyResources(this.adxRibbonGroup2, "adxRibbonGroup2");
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonButtonExplorerCreateIssueRead);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonButtonExplorerAddCommentRead);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonButtonExplorerForwardJEMHRead);
            this.adxRibbonGroup2.Id = "adxRibbonGroup_1299891f4571e44c0b9c747d2267fcf82";
            this.adxRibbonGroup2.Image = 0;
            this.adxRibbonGroup2.ImageList = this.o2jImages_2020_64;
            this.adxRibbonGroup2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup2.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;

            componentResourceManager.ApplyResources(this.adxRibbonButtonExplorerCreateIssueRead, "adxRibbonButtonExplorerCreateIssueRead");
            this.adxRibbonButtonExplorerCreateIssueRead.Id = "adxRibbonButton_321213b1def91a4b0b963b98fff862060f";
            this.adxRibbonButtonExplorerCreateIssueRead.Image = 1;
            this.adxRibbonButtonExplorerCreateIssueRead.ImageList = this.o2jImages_2020_32;
            this.adxRibbonButtonExplorerCreateIssueRead.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonExplorerCreateIssueRead.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.adxRibbonButtonExplorerCreateIssueRead.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonExplorerCreateIssueRead.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.CreateJiraIssue_OnClick);
            componentResourceManager.ApplyResources(this.adxRibbonButtonExplorerAddCommentRead, "adxRibbonButtonExplorerAddCommentRead");
            this.adxRibbonButtonExplorerAddCommentRead.Id = "adxRibbonButton_0406d12126eec7824a2d87a91bdd8b7e0d48";
            this.adxRibbonButtonExplorerAddCommentRead.Image = 0;
            this.adxRibbonButtonExplorerAddCommentRead.ImageList = this.o2jImages_2020_32;
            this.adxRibbonButtonExplorerAddCommentRead.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonExplorerAddCommentRead.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.adxRibbonButtonExplorerAddCommentRead.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonExplorerAddCommentRead.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.AddJiraComment_OnClick);
            componentResourceManager.ApplyResources(this.adxRibbonButtonExplorerForwardJEMHRead, "adxRibbonButtonExplorerForwardJEMHRead");
            this.adxRibbonButtonExplorerForwardJEMHRead.Id = "adxRibbonButton_872f7671212def354096b148adb40ef84b34";
            this.adxRibbonButtonExplorerForwardJEMHRead.Image = 2;
            this.adxRibbonButtonExplorerForwardJEMHRead.ImageList = this.o2jImages_2020_32;
            this.adxRibbonButtonExplorerForwardJEMHRead.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonExplorerForwardJEMHRead.Ribbons = (AddinExpress.MSO.ADXRibbons)16777219u;
            this.adxRibbonButtonExplorerForwardJEMHRead.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRibbonButtonExplorerForwardJEMHRead.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.ForwardMailToJEMH_OnClick);
            componentResourceManager.ApplyResources(this, "$this");
            base.SupportedApps = (AddinExpress.MSO.ADXOfficeHostApp)4;

            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.Outlook2Jira_AddinInitialize);
        }

        public override System.ComponentModel.IContainer GetContainer()
        {
            // Creates the container when it is needed before InitializeComponent has assigned one,
            // so callers never get null.
            if (this.components == null)
            {
                this.components = new System.ComponentModel.Container();
            }
            return this.components;
        }

        public override void UninstallControls()
        {
            // Adds nothing to the base removal of controls.
            base.UninstallControls();
        }
    }

}
