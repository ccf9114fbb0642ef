// Stand-in for Outlook, the add-in's host. It does Outlook's part and no more:
//   OutlookHost.exe /regserver <dll> | /unregserver <dll>  calls the assembly's [ComRegisterFunction]/[ComUnregisterFunction]
//                                                         methods as regasm does;
//   OutlookHost.exe --mailbox <folder>                     loads the add-ins registered with LoadBehavior 3 and shows the inbox
//                                                         with the add-ins' TabMail group, context menu and backstage (File menu);
//                                                         a double-click opens the mail with the TabReadMessage group.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("outlook2jira.Tests")]

namespace OutlookHost
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length == 2 && (args[0] == "/regserver" || args[0] == "/unregserver"))
                return Register(args[1], args[0] == "/regserver");
            if (args.Length != 2 || args[0] != "--mailbox")
            {
                Console.Error.WriteLine("usage: OutlookHost.exe /regserver <dll> | /unregserver <dll> | --mailbox <folder>");
                return 2;
            }
            // As Add-in Express does, the add-ins run in a domain of their own, based in the add-in's folder (where its NLog.config lies)
            string folder = RegisteredAddins().Select(k => Path.GetDirectoryName((string)k.GetValue("CodeBase"))).FirstOrDefault();
            if (AppDomain.CurrentDomain.IsDefaultAppDomain() && folder != null)
                return AppDomain.CreateDomain("Add-ins", null, new AppDomainSetup { ApplicationBase = folder }).ExecuteAssembly(typeof(Program).Assembly.Location, args);
            var app = new Outlook.StubApplication(args[1]);
            List<ADXAddinModule> modules = LoadAddins(app);
            System.Windows.Forms.Application.ThreadException += (s, e) => Console.Error.WriteLine(e.Exception);
            System.Windows.Forms.Application.Run(new ExplorerWindow(app, modules));
            return 0;
        }

        /// <summary>As regasm: each public COM-visible creatable class gets the register function of its class hierarchy.</summary>
        internal static int Register(string dll, bool register)
        {
            // Only the register functions run here, unlike regasm, which also writes the COM class
            // entries (CLSID and ProgID) to the registry for each COM-visible class.
            Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(dll));
            Type attribute = register ? typeof(ComRegisterFunctionAttribute) : typeof(ComUnregisterFunctionAttribute);
            foreach (Type type in assembly.GetExportedTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericType && IsComVisible(t)))
            {
                MethodInfo method = null;
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.IsDefined(attribute, false));
                if (method == null)
                    continue;
                method.Invoke(null, new object[] { type });
                Console.WriteLine((register ? "Registered " : "Unregistered ") + type.FullName);
            }
            return 0;
        }

        static bool IsComVisible(Type t) =>
            ((ComVisibleAttribute)(Attribute.GetCustomAttribute(t, typeof(ComVisibleAttribute), false)
                ?? Attribute.GetCustomAttribute(t.Assembly, typeof(ComVisibleAttribute))))?.Value ?? true;

        /// <summary>The keys of the add-ins registered to load at start (LoadBehavior 3).</summary>
        static IEnumerable<RegistryKey> RegisteredAddins()
        {
            // Only keys under HKCU are read and only LoadBehavior 3 counts, unlike Outlook, which
            // also loads add-ins registered under HKLM and honours other load behaviors such as
            // loading on demand.
            using (RegistryKey addins = Registry.CurrentUser.OpenSubKey(ADXAddinModule.AddinsKey))
                foreach (string progId in addins?.GetSubKeyNames() ?? new string[0])
                    using (RegistryKey key = addins.OpenSubKey(progId))
                        if (key.GetValue("LoadBehavior") is int behavior && behavior == 3)
                            yield return key;
        }

        internal static List<ADXAddinModule> LoadAddins(Outlook.Application app)
        {
            var modules = new List<ADXAddinModule>();
            foreach (RegistryKey key in RegisteredAddins())
                try
                {
                    // As Add-in Express gives each add-in its own folder as base: its references resolve from there, whatever their version.
                    string folder = Path.GetDirectoryName((string)key.GetValue("CodeBase"));
                    AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                    {
                        string file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                        return File.Exists(file) ? Assembly.LoadFrom(file) : null;
                    };
                    Type type = Assembly.LoadFrom((string)key.GetValue("CodeBase")).GetType((string)key.GetValue("Class"), true);
                    var module = (ADXAddinModule)Activator.CreateInstance(type);
                    module.HostApplication = app;
                    module.RaiseAddinInitialize();
                    modules.Add(module);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Could not load the add-in " + Path.GetFileName(key.Name) + ": " + (e.InnerException ?? e));
                }
            return modules;
        }

        /// <summary>The add-in parts of one kind: the module's components, or its fields when it has no container.</summary>
        public static IEnumerable<T> Parts<T>(IEnumerable<ADXAddinModule> modules) =>
            modules.SelectMany(m => m.GetContainer()?.Components.Cast<object>()
                ?? m.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Select(f => f.GetValue(m)))
                .OfType<T>();

        /// <summary>Lets the add-in set the controls' properties (PropertyChanging), then keeps the visible ones.</summary>
        public static List<T> Shown<T>(IEnumerable<T> controls) where T : ADXRibbonComponent
        {
            List<T> all = controls.ToList();
            all.ForEach(c => c.RaisePropertyChanging());
            return all.Where(c => c.Visible).ToList();
        }

        public static Image ImageOf(ADXRibbonComponent c) =>
            c.ImageList != null && c.Image >= 0 && c.Image < c.ImageList.Images.Count ? c.ImageList.Images[c.Image] : null;

        /// <summary>Menu items for buttons, separators and menus; a dynamic menu raises OnCreate when it opens.</summary>
        public static ToolStripItem[] MenuItems(IEnumerable<ADXRibbonComponent> controls, Func<object> context)
        {
            var items = new List<ToolStripItem>();
            foreach (ADXRibbonComponent c in Shown(controls))
            {
                if (c is ADXRibbonMenuSeparator)
                {
                    items.Add(new ToolStripSeparator());
                    continue;
                }
                var item = new ToolStripMenuItem(c.Caption, ImageOf(c));
                if (c is ADXRibbonButton button)
                    item.Click += (s, e) => button.RaiseClick(context());
                else if (c is ADXRibbonMenu menu)
                {
                    item.DropDownItems.Add("");
                    item.DropDownOpening += (s, e) =>
                    {
                        if (menu.Dynamic)
                            menu.RaiseCreate();
                        item.DropDownItems.Clear();
                        item.DropDownItems.AddRange(MenuItems(menu.Controls, context));
                    };
                }
                items.Add(item);
            }
            return items.ToArray();
        }

        /// <summary>Shows the groups of the add-ins' tabs with this IdMso as buttons (menus open as drop-downs).</summary>
        public static void ShowTab(FlowLayoutPanel bar, IEnumerable<ADXAddinModule> modules, string idMso, Func<object> context)
        {
            bar.SuspendLayout();
            bar.Controls.Clear();
            // Only the add-ins' own groups appear, unlike Outlook, whose built-in tab with this
            // IdMso also shows Office's own groups.
            foreach (ADXRibbonTab tab in Shown(Parts<ADXRibbonTab>(modules).Where(t => t.IdMso == idMso)))
                foreach (ADXRibbonGroup group in Shown(tab.Controls.OfType<ADXRibbonGroup>()))
                {
                    var box = new GroupBox { Text = group.Caption };
                    var row = new FlowLayoutPanel { AutoSize = true, Location = new Point(3, 16), WrapContents = false };
                    foreach (ADXRibbonComponent c in Shown(group.Controls))
                    {
                        // Every control becomes the same kind of button whatever its Size, unlike
                        // Office, which draws Large and Regular ribbon controls differently.
                        var b = new Button { Text = c.Caption, Image = ImageOf(c), AutoSize = true, TextImageRelation = TextImageRelation.ImageAboveText };
                        if (c is ADXRibbonButton button)
                            b.Click += (s, e) => button.RaiseClick(context());
                        else if (c is ADXRibbonMenu menu)
                            b.Click += (s, e) =>
                            {
                                if (menu.Dynamic)
                                    menu.RaiseCreate();
                                var drop = new ContextMenuStrip();
                                drop.Items.AddRange(MenuItems(menu.Controls, context));
                                drop.Show(b, 0, b.Height);
                            };
                        row.Controls.Add(b);
                    }
                    box.Controls.Add(row);
                    box.Size = new Size(Math.Max(row.PreferredSize.Width, 80) + 10, row.PreferredSize.Height + 28);
                    bar.Controls.Add(box);
                }
            bar.ResumeLayout();
        }
    }

    /// <summary>Outlook's main window: File menu (backstage), the TabMail groups, and the inbox list with the context menu.</summary>
    class ExplorerWindow : Form
    {
        readonly List<ADXAddinModule> _modules;
        readonly Outlook.Explorer _explorer;
        readonly FlowLayoutPanel _ribbon = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        readonly ListView _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };

        public ExplorerWindow(Outlook.Application app, List<ADXAddinModule> modules)
        {
            _modules = modules;
            _explorer = app.ActiveExplorer();
            Text = "Inbox - Outlook (stand-in)";
            Size = new Size(900, 600);
            _list.Columns.Add("Subject", 420);
            _list.Columns.Add("From", 200);
            _list.Columns.Add("Received", 160);
            // Only mail items of the inbox are listed, unlike Outlook, which also shows other item
            // types in the folder and lets the user change folders.
            foreach (object o in app.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox).Items)
                if (o is Outlook.MailItem mail)
                    _list.Items.Add(new ListViewItem(new[] { mail.Subject, mail.SenderName, mail.ReceivedTime.ToString("g") }) { Tag = mail });
            _list.SelectedIndexChanged += (s, e) =>
            {
                _explorer.ClearSelection();
                foreach (ListViewItem item in _list.SelectedItems)
                    _explorer.AddToSelection(item.Tag);
                ShowRibbon();
            };
            _list.DoubleClick += (s, e) => OpenSelected();
            _list.ContextMenuStrip = new ContextMenuStrip();
            _list.ContextMenuStrip.Opening += (s, e) =>
            {
                ToolStrip menu = _list.ContextMenuStrip;
                menu.Items.Clear();
                menu.Items.Add("Open", null, (o, a) => OpenSelected());
                foreach (ADXRibbonContextMenu contextMenu in Program.Shown(Program.Parts<ADXRibbonContextMenu>(_modules)
                    .Where(m => m.ContextMenuNames.Contains("Outlook.Explorer.ContextMenuMailItem"))))
                    menu.Items.AddRange(Program.MenuItems(contextMenu.Controls, () => _explorer.Selection));
                e.Cancel = _list.SelectedItems.Count == 0;
            };
            var file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("");
            file.DropDownOpening += (s, e) =>
            {
                file.DropDownItems.Clear();
                foreach (ADXBackstageView view in Program.Shown(Program.Parts<ADXBackstageView>(_modules)))
                    foreach (ADXBackstageTab tab in Program.Shown(view.Controls))
                        foreach (ADXBackstageGroup group in Program.Shown(tab.FirstColumn))
                            foreach (var button in Program.Shown(group.TopItems.Concat(group.PrimaryItem)).OfType<ADXBackstageRegularButton>())
                                file.DropDownItems.Add(button.Caption, Program.ImageOf(button), (o, a) => button.RaiseClick(_explorer));
                file.DropDownItems.Add(new ToolStripSeparator());
                file.DropDownItems.Add("Exit", null, (o, a) => Close());
            };
            var menuBar = new MenuStrip();
            menuBar.Items.Add(file);
            Controls.Add(_list);
            Controls.Add(_ribbon);
            Controls.Add(menuBar);
            MainMenuStrip = menuBar;
            ShowRibbon();
        }

        void ShowRibbon() => Program.ShowTab(_ribbon, _modules, "TabMail", () => _explorer);

        void OpenSelected()
        {
            if (_list.SelectedItems.Count > 0)
                new MessageWindow((Outlook.MailItem)_list.SelectedItems[0].Tag, _modules).Show();
        }
    }

    /// <summary>Outlook's message window: the TabReadMessage groups (context: its Inspector) and the mail.</summary>
    class MessageWindow : Form
    {
        public MessageWindow(Outlook.MailItem mail, List<ADXAddinModule> modules)
        {
            var inspector = new Outlook.StubInspector(mail);
            Text = mail.Subject + " - Message (stand-in)";
            Size = new Size(800, 560);
            var ribbon = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            var header = new Label { Dock = DockStyle.Top, Height = 54, Padding = new Padding(4),
                Text = "From: " + mail.SenderName + "\nReceived: " + mail.ReceivedTime.ToString("g") + "\nSubject: " + mail.Subject };
            // Only the plain-text Body is shown, unlike Outlook, which renders the HTMLBody of an
            // HTML mail.
            var body = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Text = mail.Body };
            Controls.Add(body);
            Controls.Add(header);
            Controls.Add(ribbon);
            Program.ShowTab(ribbon, modules, "TabReadMessage", () => inspector);
            Shown += (s, e) => body.Select(0, 0);
        }
    }
}
