// Stand-in for Add-in Express (AddinExpress.MSO): the Outlook 2007 command bars. The add-in switches them off
// (UseForRibbon = false) for Outlook 2010 and later, which the host stands in for, so the host never shows them.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public delegate void ADXClick_EventHandler(object sender);

    public enum ADXMsoButtonStyle { }

    public class ADXCommandBar : Component
    {
        public ADXCommandBar(IContainer container) { container.Add(this); }
        public string CommandBarTag { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public bool UseForRibbon { get; set; }
        public List<ADXCommandBarControl> Controls { get; } = new List<ADXCommandBarControl>();
    }

    public class ADXContextMenu : ADXCommandBar
    {
        public ADXContextMenu(IContainer container) : base(container) { }
        public ADXOfficeHostApp SupportedApp { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
    }

    public class ADXOlExplorerMainMenu : ADXCommandBar
    {
        public ADXOlExplorerMainMenu(IContainer container) : base(container) { }
    }

    public class ADXCommandBarControl : Component
    {
        public ADXCommandBarControl(IContainer container) { container.Add(this); }
        public string Caption { get; set; }
        public string ControlTag { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
    }

    public class ADXCommandBarButton : ADXCommandBarControl
    {
        public ADXCommandBarButton(IContainer container) : base(container) { }
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXMsoButtonStyle Style { get; set; }
        /// <summary>
        /// Nothing in this stub raises Click, unlike Add-in Express, where a click on the command
        /// bar button in Outlook fires it.
        /// </summary>
        public event ADXClick_EventHandler Click;
    }

    public class ADXCommandBarPopup : ADXCommandBarControl
    {
        public ADXCommandBarPopup(IContainer container) : base(container) { }
        public int BeforeID { get; set; }
        public List<ADXCommandBarControl> Controls { get; } = new List<ADXCommandBarControl>();
    }
}
