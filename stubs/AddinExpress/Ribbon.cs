// Stand-in for Add-in Express (AddinExpress.MSO): ribbon tabs, groups, buttons, menus, the ribbon context menu and the
// backstage view, with the members src/ uses and the Raise* methods through which the host (stubs/Host) fires their events.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXRibbonOnClick_EventHandler(object sender, IRibbonControl control);
    public delegate void ADXRibbonPropertyChanging_EventHandler(object sender, ADXRibbonPropertyChangingEventArgs e);
    public delegate void ADXRibbonCreateMenu_EventHandler(object sender, ADXRibbonCreateMenuEventArgs e);

    /// <summary>Values as the designer writes them (casts of numbers).</summary>
    [Flags]
    public enum ADXRibbons : uint { }

    public enum ADXRibbonXControlSize { Regular = 0, Large = 1 }

    /// <summary>What the add-in's handlers get as the control: the Office context (Explorer, Selection or Inspector).</summary>
    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
    }

    class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id, object context) { Id = id; Context = context; }
        public string Id { get; }
        public object Context { get; }
    }

    /// <summary>
    /// These arguments carry nothing in this stub, unlike Add-in Express, whose arguments name the
    /// property Office asks for and take the value the handler sets; here a handler can only change
    /// the control's own properties, such as Visible or Caption, which the host reads after raising
    /// the event.
    /// </summary>
    public class ADXRibbonPropertyChangingEventArgs : EventArgs { }

    /// <summary>OnCreate of a dynamic menu: the handler fills the menu's Controls.</summary>
    public class ADXRibbonCreateMenuEventArgs : EventArgs
    {
        readonly ADXRibbonMenu _menu;
        public ADXRibbonCreateMenuEventArgs(ADXRibbonMenu menu) { _menu = menu; }
        public void Clear() => _menu.Controls.Clear();
        public void AddControl(ADXRibbonComponent control) => _menu.Controls.Add(control);
    }

    /// <summary>Base of every ribbon and backstage item; Caption comes from the module's .resx (ApplyResources).</summary>
    public class ADXRibbonComponent : Component
    {
        public ADXRibbonComponent() { }
        public ADXRibbonComponent(IContainer container) { container.Add(this); }

        public string Caption { get; set; }
        public string Id { get; set; }
        public bool Visible { get; set; } = true;
        public ADXRibbons Ribbons { get; set; }
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }

        public event ADXRibbonPropertyChanging_EventHandler PropertyChanging;

        /// <summary>Raised by the host before it shows the control (Office asking for its properties).</summary>
        public void RaisePropertyChanging() =>
            ADXAddinModule.Guard(() => PropertyChanging?.Invoke(this, new ADXRibbonPropertyChangingEventArgs()));
    }

    public class ADXRibbonTab : ADXRibbonComponent
    {
        public ADXRibbonTab(IContainer container) : base(container) { }
        public string IdMso { get; set; }
        public List<ADXRibbonComponent> Controls { get; } = new List<ADXRibbonComponent>();
    }

    public class ADXRibbonGroup : ADXRibbonComponent
    {
        public ADXRibbonGroup(IContainer container) : base(container) { }
        public bool AutoScale { get; set; }
        public List<ADXRibbonComponent> Controls { get; } = new List<ADXRibbonComponent>();
    }

    public class ADXRibbonButton : ADXRibbonComponent
    {
        public ADXRibbonButton() { }
        public ADXRibbonButton(IContainer container) : base(container) { }
        public int Tag { get; set; }
        public ADXRibbonXControlSize Size { get; set; }

        public event ADXRibbonOnAction_EventHandler OnClick;

        public void RaiseClick(object context) =>
            ADXAddinModule.Guard(() => OnClick?.Invoke(this, new RibbonControl(Id, context), false));
    }

    public class ADXRibbonMenu : ADXRibbonComponent
    {
        public ADXRibbonMenu(IContainer container) : base(container) { }
        public bool Dynamic { get; set; }
        public List<ADXRibbonComponent> Controls { get; } = new List<ADXRibbonComponent>();

        public event ADXRibbonCreateMenu_EventHandler OnCreate;

        /// <summary>Raised by the host when a dynamic menu opens.</summary>
        public void RaiseCreate() => ADXAddinModule.Guard(() => OnCreate?.Invoke(this, new ADXRibbonCreateMenuEventArgs(this)));
    }

    public class ADXRibbonMenuSeparator : ADXRibbonComponent
    {
        public ADXRibbonMenuSeparator(IContainer container) : base(container) { }
    }

    public class ADXRibbonContextMenu : ADXRibbonComponent
    {
        public ADXRibbonContextMenu(IContainer container) : base(container) { }
        public List<string> ContextMenuNames { get; } = new List<string>();
        public List<ADXRibbonComponent> Controls { get; } = new List<ADXRibbonComponent>();
    }

    public class ADXBackstageView : ADXRibbonComponent
    {
        public ADXBackstageView(IContainer container) : base(container) { }
        public List<ADXBackstageTab> Controls { get; } = new List<ADXBackstageTab>();
    }

    public class ADXBackstageTab : ADXRibbonComponent
    {
        public ADXBackstageTab(IContainer container) : base(container) { }
        public string InsertBeforeIdMso { get; set; }
        public List<ADXBackstageGroup> FirstColumn { get; } = new List<ADXBackstageGroup>();
    }

    public class ADXBackstageGroup : ADXRibbonComponent
    {
        public ADXBackstageGroup(IContainer container) : base(container) { }
        public List<ADXRibbonComponent> TopItems { get; } = new List<ADXRibbonComponent>();
        public List<ADXRibbonComponent> PrimaryItem { get; } = new List<ADXRibbonComponent>();
    }

    public class ADXBackstageLabelControl : ADXRibbonComponent
    {
        public ADXBackstageLabelControl(IContainer container) : base(container) { }
    }

    public class ADXBackstageRegularButton : ADXRibbonComponent
    {
        public ADXBackstageRegularButton(IContainer container) : base(container) { }

        public event ADXRibbonOnClick_EventHandler OnClick;

        public void RaiseClick(object context) =>
            ADXAddinModule.Guard(() => OnClick?.Invoke(this, new RibbonControl(Id, context)));
    }
}
