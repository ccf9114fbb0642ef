// Stand-in for Add-in Express (AddinExpress.MSO): the add-in module base class, its registration with Outlook
// and the events the host (stubs/Host) raises. Written from the callers in src/; not the vendor's code.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);

    public enum ADXOfficeHostApp { }

    public class ADXAddinModule : Component
    {
        public const string AddinsKey = @"Software\Microsoft\Office\Outlook\Addins";

        public ADXAddinModule()
        {
            CurrentInstance = this;
        }

        public static ADXAddinModule CurrentInstance { get; private set; }

        /// <summary>The host's Application object; set by the host before AddinInitialize.</summary>
        public object HostApplication { get; set; }

        public int HostMajorVersion => 16;

        public ADXOfficeHostApp SupportedApps { get; set; }

        public event ADXEvents_EventHandler AddinInitialize;

        public virtual IContainer GetContainer() => null;

        public virtual void UninstallControls() { }

        /// <summary>Called by the host once it has set HostApplication.</summary>
        public void RaiseAddinInitialize() => Guard(() => AddinInitialize?.Invoke(this, EventArgs.Empty));

        /// <summary>Registers the add-in with Outlook (HKCU) and tells the host where its type lives.</summary>
        public static void ADXRegister(Type t)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AddinsKey + "\\" + ProgIdOf(t)))
            {
                key.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
                key.SetValue("FriendlyName", t.Name);
                key.SetValue("CodeBase", t.Assembly.Location);
                key.SetValue("Class", t.FullName);
            }
        }

        public static void ADXUnregister(Type t)
        {
            Registry.CurrentUser.DeleteSubKeyTree(AddinsKey + "\\" + ProgIdOf(t), false);
        }

        static string ProgIdOf(Type t) =>
            (Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute)) as ProgIdAttribute)?.Value ?? t.FullName;

        /// <summary>Runs an add-in event handler; an exception is reported on stderr and the host goes on.</summary>
        internal static void Guard(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Add-in Express: an exception occurred in an add-in event handler:\n" + e);
            }
        }
    }
}
