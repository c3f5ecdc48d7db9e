// Stand-in for AddinExpress.MSO (Add-in Express, the framework Outlook loads the add-in through): the module,
// the ribbon and command-bar controls and the events Outlook2Jira uses. A host calls Connect, a ribbon button's
// DoClick and AskPropertyChanging where Office would raise AddinInitialize, a click and a property request.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    [Flags]
    public enum ADXRibbons { msrOutlookMailRead = 1, msrOutlookMailCompose = 2, msrOutlookExplorer = 4 }

    public enum ADXRibbonXControlSize { RibbonXControlSizeRegular, RibbonXControlSizeLarge }

    [Flags]
    public enum ADXOfficeHostApp { ohaOutlook = 1 }

    public enum ADXMsoButtonStyle { msoButtonAutomatic, msoButtonIcon, msoButtonCaption, msoButtonIconAndCaption }

    public enum ADXRibbonControlPropertyType { rcpCaption, rcpEnabled, rcpVisible }

    public interface IRibbonControl
    {
        object Context { get; }
    }

    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXRibbonPropertyChanging_EventHandler(object sender, ADXRibbonPropertyChangingEventArgs e);
    public delegate void ADXClick_EventHandler(object sender);

    public class ADXRibbonPropertyChangingEventArgs : EventArgs
    {
        public ADXRibbonPropertyChangingEventArgs(ADXRibbonControlPropertyType propertyType) { PropertyType = propertyType; }
        public ADXRibbonControlPropertyType PropertyType { get; private set; }
    }

    /// <summary>The add-in module the host loads; its controls live in the container it hands out.</summary>
    public class ADXAddinModule : Component
    {
        public static ADXAddinModule CurrentInstance { get; private set; }
        public object HostApplication { get; private set; }
        public int HostMajorVersion { get; private set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public event ADXEvents_EventHandler AddinInitialize;

        /// <summary>
        /// Both are empty here, whereas Add-in Express's ADXRegister and ADXUnregister write and
        /// remove the registry entries Office reads to load the add-in.
        /// </summary>
        public static void ADXRegister(Type t) { }
        public static void ADXUnregister(Type t) { }
        public virtual IContainer GetContainer() { return null; }
        public virtual void UninstallControls() { }

        /// <summary>What the host does when it loads the add-in.</summary>
        public void Connect(object hostApplication, int hostMajorVersion)
        {
            CurrentInstance = this;
            HostApplication = hostApplication;
            HostMajorVersion = hostMajorVersion;
            AddinInitialize?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract class ADXControl : Component
    {
        protected ADXControl(IContainer container) { container.Add(this); }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public List<ADXControl> Controls { get; } = new List<ADXControl>();
    }

    public class ADXRibbonControl : ADXControl
    {
        public ADXRibbonControl(IContainer container) : base(container) { }
        public string Id { get; set; }
        public ADXRibbons Ribbons { get; set; }
    }

    public class ADXRibbonTab : ADXRibbonControl { public ADXRibbonTab(IContainer container) : base(container) { } }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup(IContainer container) : base(container) { }
        public bool AutoScale { get; set; }
    }

    public class ADXRibbonContextMenu : ADXRibbonControl
    {
        public ADXRibbonContextMenu(IContainer container) : base(container) { }
        public StringCollection ContextMenuNames { get; } = new StringCollection();
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        public ADXRibbonButton(IContainer container) : base(container) { }
        public ADXRibbonXControlSize Size { get; set; }
        public event ADXRibbonOnAction_EventHandler OnClick;
        public event ADXRibbonPropertyChanging_EventHandler PropertyChanging;

        /// <summary>A click on the button, with the window it was clicked in as the control's context.</summary>
        public void DoClick(object context)
        {
            OnClick?.Invoke(this, new RibbonControl(context), false);
        }

        /// <summary>Office asking for a property before it shows the button.</summary>
        public void AskPropertyChanging(ADXRibbonControlPropertyType propertyType)
        {
            PropertyChanging?.Invoke(this, new ADXRibbonPropertyChangingEventArgs(propertyType));
        }

        private class RibbonControl : IRibbonControl
        {
            public RibbonControl(object context) { Context = context; }
            public object Context { get; private set; }
        }
    }

    public class ADXCommandBarControl : ADXControl
    {
        public ADXCommandBarControl(IContainer container) : base(container) { }
        public string ControlTag { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public int BeforeID { get; set; }
    }

    public class ADXCommandBarButton : ADXCommandBarControl
    {
        public ADXCommandBarButton(IContainer container) : base(container) { }
        public ADXMsoButtonStyle Style { get; set; }
        /// <summary>
        /// Nothing in this stub raises Click, while in Add-in Express it fires when the command-bar
        /// button is clicked in Office, so handlers attached to it never run under OutlookHost.
        /// </summary>
        public event ADXClick_EventHandler Click;
    }

    public class ADXCommandBarPopup : ADXCommandBarControl { public ADXCommandBarPopup(IContainer container) : base(container) { } }

    public class ADXCommandBar : ADXCommandBarControl
    {
        public ADXCommandBar(IContainer container) : base(container) { }
        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public bool UseForRibbon { get; set; }
        public ADXOfficeHostApp SupportedApp { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
    }

    public class ADXContextMenu : ADXCommandBar { public ADXContextMenu(IContainer container) : base(container) { } }

    public class ADXOlExplorerMainMenu : ADXCommandBar { public ADXOlExplorerMainMenu(IContainer container) : base(container) { } }
}
