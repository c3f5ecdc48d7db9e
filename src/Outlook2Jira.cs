/*
 * Hosts the Add-in Express module that adds Jira commands to Outlook through a ribbon tab, a
 * ribbon mail context menu and command-bar menus. Startup prepares a local data folder, loads the
 * shared user properties, reads the logging flag once and shows the JEMH forward buttons when that
 * feature is active. Ribbon clicks pass the clicked window's context, while command-bar clicks
 * pass the active explorer. Both feed the same three workers, which get the mail item through
 * utils, check the license, show a modal dialog or forward the mail, and then release the COM mail
 * object. Because utils is created only in the AddinInitialize handler, every command relies on
 * that handler having run first.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using System.Reflection;
using System.Resources;
using System.IO;

using AddinExpress.MSO;
using System.Drawing;
using RestSharp;


using Outlook = Microsoft.Office.Interop.Outlook;
using System.Diagnostics;


namespace outlook2jira
{
    #region Read me for Add-in installation and setup information.
    // When run, the Add-in wizard prepared the registry for the Add-in.
    // At a later time, if the Add-in becomes unavailable for reasons such as:
    //   1) You moved this project to a computer other than which is was originally created on.
    //   2) You chose 'Yes' when presented with a message asking if you wish to remove the Add-in.
    //   3) Registry corruption.
    // you will need to re-register the Add-in by building the outlook2jira setup project 
    // by right clicking the project in the Solution Explorer and then choosing install.
    #endregion

    /// <summary>
    /// Represents the entry point for the Outlook2Jira add-in.
    /// </summary>
    [GuidAttribute("71EA6BBB-E9AA-434B-BE3D-8D9C9D007626"), ProgId("o2jexpress.AddinModule")]
    public class Outlook2Jira : AddinExpress.MSO.ADXAddinModule
    {
        /// <summary>
        /// Shared singleton that holds the add-in settings. It is bound to the Outlook application
        /// in AddinInitialize and later queried for the logging and JEMH flags.
        /// </summary>
        private StorageItemHandler userProperties = StorageItemHandler.Instance;
        /// <summary>
        /// Read once at startup, so a logging setting changed later does not affect this module
        /// until Outlook reloads the add-in.
        /// </summary>
        private bool logging = false;
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Stays null until AddinInitialize runs. CreateJiraIssue, AddJiraComment and
        /// ForwardMailToJEMH dereference it without a check.
        /// </summary>
        private O2JUtils utils = null;

        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabO2J;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupSettings;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonConnectionSettings;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonAdvancedConfig;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonAbout;
        private AddinExpress.MSO.ADXRibbonContextMenu adxRibbonContextMenu1;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCreateJiraIssue;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonAddJiraComment;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonButtonGroupJiraTasks;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonCreateIssue;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonAddComment;
        private AddinExpress.MSO.ADXContextMenu adxContextMenu2007;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton2007CreateJiraIssue;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton2007AddComment;
        private AddinExpress.MSO.ADXOlExplorerMainMenu adxOlExplorerMainMenu2007;
        private AddinExpress.MSO.ADXCommandBarPopup adxCommandBarPopup2007;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton2007_ConnectionSettings;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton2007AdvancedConfig;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton2007About;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonForwardToJEMH;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarButton2007ForwardJEMH;
        internal System.Windows.Forms.ImageList o2jImages32;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonMenuButtonForwardJEMH;
        internal System.Windows.Forms.ImageList o2jImages16;
        private System.ComponentModel.IContainer components;

        // ResourceManager for localized strings
        private ResourceManager resMan = new ResourceManager("outlook2jira.WinFormStrings", Assembly.GetExecutingAssembly());

        // Using this variable to disable license check in development mode
        private bool isLicenseCheckEnabled = true;

        /// <summary>
        /// Initializes a new instance of the Outlook2Jira class.
        /// </summary>
        public Outlook2Jira()
        {
            // Called before InitializeComponent so that the Windows Forms dialogs opened by the
            // click handlers are drawn with visual styles.
            System.Windows.Forms.Application.EnableVisualStyles();

            InitializeComponent();
        }

        ///<summary>Registers this class as an Add-in Express add-in module.</summary>
        /// <exclude/>
        [ComRegisterFunction()]
        public static void AddinRegister(Type t)
        {
            // Runs when the assembly is registered for COM and passes the type to Add-in Express,
            // which writes the registry entries Outlook uses to load the add-in.
            AddinExpress.MSO.ADXAddinModule.ADXRegister(t);
        }

        ///<summary>Unregisters this class.</summary>
        /// <exclude/>
        [ComUnregisterFunction()]
        public static void AddinUnregister(Type t)
        {
            // Counterpart of AddinRegister, run on COM unregistration to remove what ADXRegister
            // wrote.
            AddinExpress.MSO.ADXAddinModule.ADXUnregister(t);
        }

        // IMPORTANT:	Do not change the code in the InitializeComponent method.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Outlook2Jira));
            this.adxRibbonTabO2J = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupSettings = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonConnectionSettings = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.o2jImages16 = new System.Windows.Forms.ImageList(this.components);
            this.adxRibbonButtonAdvancedConfig = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonAbout = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonGroupJiraTasks = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonCreateIssue = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.o2jImages32 = new System.Windows.Forms.ImageList(this.components);
            this.adxRibbonButtonAddComment = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonMenuButtonForwardJEMH = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonContextMenu1 = new AddinExpress.MSO.ADXRibbonContextMenu(this.components);
            this.adxRibbonButtonCreateJiraIssue = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonAddJiraComment = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonForwardToJEMH = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxContextMenu2007 = new AddinExpress.MSO.ADXContextMenu(this.components);
            this.adxCommandBarButton2007CreateJiraIssue = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButton2007AddComment = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButton2007ForwardJEMH = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxOlExplorerMainMenu2007 = new AddinExpress.MSO.ADXOlExplorerMainMenu(this.components);
            this.adxCommandBarPopup2007 = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxCommandBarButton2007_ConnectionSettings = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButton2007AdvancedConfig = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCommandBarButton2007About = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            // 
            // adxRibbonTabO2J
            // 
            resources.ApplyResources(this.adxRibbonTabO2J, "adxRibbonTabO2J");
            this.adxRibbonTabO2J.Controls.Add(this.adxRibbonGroupSettings);
            this.adxRibbonTabO2J.Controls.Add(this.adxRibbonButtonGroupJiraTasks);
            this.adxRibbonTabO2J.Id = "adxRibbonTab_o2j";
            this.adxRibbonTabO2J.Ribbons = ((AddinExpress.MSO.ADXRibbons)(((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose) | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            // 
            // adxRibbonGroupSettings
            // 
            resources.ApplyResources(this.adxRibbonGroupSettings, "adxRibbonGroupSettings");
            this.adxRibbonGroupSettings.Controls.Add(this.adxRibbonButtonConnectionSettings);
            this.adxRibbonGroupSettings.Controls.Add(this.adxRibbonButtonAdvancedConfig);
            this.adxRibbonGroupSettings.Controls.Add(this.adxRibbonButtonAbout);
            this.adxRibbonGroupSettings.Id = "adxRibbonGroup_7eb0d5be053840a7a1d62fb0289c15e9";
            this.adxRibbonGroupSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupSettings.Ribbons = ((AddinExpress.MSO.ADXRibbons)(((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose) | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            // 
            // adxRibbonButtonConnectionSettings
            // 
            resources.ApplyResources(this.adxRibbonButtonConnectionSettings, "adxRibbonButtonConnectionSettings");
            this.adxRibbonButtonConnectionSettings.Id = "adxRibbonButton_connectionSettings";
            this.adxRibbonButtonConnectionSettings.Image = 5;
            this.adxRibbonButtonConnectionSettings.ImageList = this.o2jImages16;
            this.adxRibbonButtonConnectionSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonConnectionSettings.Ribbons = ((AddinExpress.MSO.ADXRibbons)(((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose) | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRibbonButtonConnectionSettings.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonConnectionSettings_OnClick);
            // 
            // o2jImages16
            // 
            this.o2jImages16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("o2jImages16.ImageStream")));
            this.o2jImages16.TransparentColor = System.Drawing.Color.Transparent;
            this.o2jImages16.Images.SetKeyName(0, "o2j_comment16.png");
            this.o2jImages16.Images.SetKeyName(1, "o2j_create16.png");
            this.o2jImages16.Images.SetKeyName(2, "o2j_jemh16.png");
            this.o2jImages16.Images.SetKeyName(3, "tool_icon16.png");
            this.o2jImages16.Images.SetKeyName(4, "info_icon16.png");
            this.o2jImages16.Images.SetKeyName(5, "key_icon16.png");
            // 
            // adxRibbonButtonAdvancedConfig
            // 
            resources.ApplyResources(this.adxRibbonButtonAdvancedConfig, "adxRibbonButtonAdvancedConfig");
            this.adxRibbonButtonAdvancedConfig.Id = "adxRibbonButton_advancedConfiguration";
            this.adxRibbonButtonAdvancedConfig.Image = 3;
            this.adxRibbonButtonAdvancedConfig.ImageList = this.o2jImages16;
            this.adxRibbonButtonAdvancedConfig.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonAdvancedConfig.Ribbons = ((AddinExpress.MSO.ADXRibbons)(((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose) | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRibbonButtonAdvancedConfig.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonAdvancedConfig_OnClick);
            // 
            // adxRibbonButtonAbout
            // 
            resources.ApplyResources(this.adxRibbonButtonAbout, "adxRibbonButtonAbout");
            this.adxRibbonButtonAbout.Id = "adxRibbonButton_about";
            this.adxRibbonButtonAbout.Image = 4;
            this.adxRibbonButtonAbout.ImageList = this.o2jImages16;
            this.adxRibbonButtonAbout.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonAbout.Ribbons = ((AddinExpress.MSO.ADXRibbons)(((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose) | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRibbonButtonAbout.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonAbout_OnClick);
            // 
            // adxRibbonButtonGroupJiraTasks
            // 
            this.adxRibbonButtonGroupJiraTasks.AutoScale = true;
            resources.ApplyResources(this.adxRibbonButtonGroupJiraTasks, "adxRibbonButtonGroupJiraTasks");
            this.adxRibbonButtonGroupJiraTasks.Controls.Add(this.adxRibbonButtonCreateIssue);
            this.adxRibbonButtonGroupJiraTasks.Controls.Add(this.adxRibbonButtonAddComment);
            this.adxRibbonButtonGroupJiraTasks.Controls.Add(this.adxRibbonMenuButtonForwardJEMH);
            this.adxRibbonButtonGroupJiraTasks.Id = "adxRibbonGroup_899891f4571e44c0b9c747d2267fcf82";
            this.adxRibbonButtonGroupJiraTasks.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonGroupJiraTasks.Ribbons = ((AddinExpress.MSO.ADXRibbons)(((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose) | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            // 
            // adxRibbonButtonCreateIssue
            // 
            resources.ApplyResources(this.adxRibbonButtonCreateIssue, "adxRibbonButtonCreateIssue");
            this.adxRibbonButtonCreateIssue.Id = "adxRibbonButton_3293b1def91a4b0b963b98fff862060f";
            this.adxRibbonButtonCreateIssue.Image = 1;
            this.adxRibbonButtonCreateIssue.ImageList = this.o2jImages32;
            this.adxRibbonButtonCreateIssue.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCreateIssue.Ribbons = ((AddinExpress.MSO.ADXRibbons)(((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose) | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRibbonButtonCreateIssue.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.adxRibbonButtonCreateIssue.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.createJiraIssue_OnClick);
            // 
            // o2jImages32
            // 
            this.o2jImages32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("o2jImages32.ImageStream")));
            this.o2jImages32.TransparentColor = System.Drawing.Color.Transparent;
            this.o2jImages32.Images.SetKeyName(0, "o2j_comment32.png");
            this.o2jImages32.Images.SetKeyName(1, "o2j_create32.png");
            this.o2jImages32.Images.SetKeyName(2, "o2j_jemh32.png");
            // 
            // adxRibbonButtonAddComment
            // 
            resources.ApplyResources(this.adxRibbonButtonAddComment, "adxRibbonButtonAddComment");
            this.adxRibbonButtonAddComment.Id = "adxRibbonButton_0406d6eec7824a2d87a91bdd8b7e0d48";
            this.adxRibbonButtonAddComment.Image = 0;
            this.adxRibbonButtonAddComment.ImageList = this.o2jImages32;
            this.adxRibbonButtonAddComment.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonAddComment.Ribbons = ((AddinExpress.MSO.ADXRibbons)(((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose) | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRibbonButtonAddComment.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.adxRibbonButtonAddComment.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.AddJiraComment_OnClick);
            // 
            // adxRibbonMenuButtonForwardJEMH
            // 
            resources.ApplyResources(this.adxRibbonMenuButtonForwardJEMH, "adxRibbonMenuButtonForwardJEMH");
            this.adxRibbonMenuButtonForwardJEMH.Id = "adxRibbonButton_872f767def354096b148adb40ef84b34";
            this.adxRibbonMenuButtonForwardJEMH.Image = 2;
            this.adxRibbonMenuButtonForwardJEMH.ImageList = this.o2jImages32;
            this.adxRibbonMenuButtonForwardJEMH.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonMenuButtonForwardJEMH.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookExplorer)));
            this.adxRibbonMenuButtonForwardJEMH.Size = AddinExpress.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.adxRibbonMenuButtonForwardJEMH.Visible = false;
            this.adxRibbonMenuButtonForwardJEMH.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.ForwardMailToJEMH_OnClick);
            this.adxRibbonMenuButtonForwardJEMH.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonButtonForwardToJEMH_PropertyChanging);
            // 
            // adxRibbonContextMenu1
            // 
            this.adxRibbonContextMenu1.ContextMenuNames.AddRange(new string[] {
            "Outlook.Explorer.ContextMenuMailItem"});
            this.adxRibbonContextMenu1.Controls.Add(this.adxRibbonButtonCreateJiraIssue);
            this.adxRibbonContextMenu1.Controls.Add(this.adxRibbonButtonAddJiraComment);
            this.adxRibbonContextMenu1.Controls.Add(this.adxRibbonButtonForwardToJEMH);
            this.adxRibbonContextMenu1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonButtonCreateJiraIssue
            // 
            resources.ApplyResources(this.adxRibbonButtonCreateJiraIssue, "adxRibbonButtonCreateJiraIssue");
            this.adxRibbonButtonCreateJiraIssue.Id = "adxRibbonButton_1edf8eb97c11482e91bbc66008cabc2d";
            this.adxRibbonButtonCreateJiraIssue.Image = 1;
            this.adxRibbonButtonCreateJiraIssue.ImageList = this.o2jImages16;
            this.adxRibbonButtonCreateJiraIssue.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonCreateJiraIssue.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRibbonButtonCreateJiraIssue.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.createJiraIssue_OnClick);
            // 
            // adxRibbonButtonAddJiraComment
            // 
            resources.ApplyResources(this.adxRibbonButtonAddJiraComment, "adxRibbonButtonAddJiraComment");
            this.adxRibbonButtonAddJiraComment.Id = "adxRibbonButton_5b5486b612e341d8acf6e810608f41dd";
            this.adxRibbonButtonAddJiraComment.Image = 0;
            this.adxRibbonButtonAddJiraComment.ImageList = this.o2jImages16;
            this.adxRibbonButtonAddJiraComment.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonAddJiraComment.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRibbonButtonAddJiraComment.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.AddJiraComment_OnClick);
            // 
            // adxRibbonButtonForwardToJEMH
            // 
            resources.ApplyResources(this.adxRibbonButtonForwardToJEMH, "adxRibbonButtonForwardToJEMH");
            this.adxRibbonButtonForwardToJEMH.Id = "adxRibbonButton_590a64fc444343e38fbdfdcb1c744dbf";
            this.adxRibbonButtonForwardToJEMH.Image = 2;
            this.adxRibbonButtonForwardToJEMH.ImageList = this.o2jImages16;
            this.adxRibbonButtonForwardToJEMH.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonForwardToJEMH.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRibbonButtonForwardToJEMH.Visible = false;
            this.adxRibbonButtonForwardToJEMH.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.ForwardMailToJEMH_OnClick);
            this.adxRibbonButtonForwardToJEMH.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRibbonButtonForwardToJEMH_PropertyChanging);
            // 
            // adxContextMenu2007
            // 
            resources.ApplyResources(this.adxContextMenu2007, "adxContextMenu2007");
            this.adxContextMenu2007.CommandBarTag = "10ac3a7e-2a6a-49b6-b56d-2f0a7be46c20";
            this.adxContextMenu2007.Controls.Add(this.adxCommandBarButton2007CreateJiraIssue);
            this.adxContextMenu2007.Controls.Add(this.adxCommandBarButton2007AddComment);
            this.adxContextMenu2007.Controls.Add(this.adxCommandBarButton2007ForwardJEMH);
            this.adxContextMenu2007.SupportedApp = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.adxContextMenu2007.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.adxContextMenu2007.Temporary = true;
            this.adxContextMenu2007.UpdateCounter = 12;
            // 
            // adxCommandBarButton2007CreateJiraIssue
            // 
            resources.ApplyResources(this.adxCommandBarButton2007CreateJiraIssue, "adxCommandBarButton2007CreateJiraIssue");
            this.adxCommandBarButton2007CreateJiraIssue.ControlTag = "61a0f3e6-7ae8-48c1-a75c-08541801124e";
            this.adxCommandBarButton2007CreateJiraIssue.Image = 1;
            this.adxCommandBarButton2007CreateJiraIssue.ImageList = this.o2jImages16;
            this.adxCommandBarButton2007CreateJiraIssue.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton2007CreateJiraIssue.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxCommandBarButton2007CreateJiraIssue.Temporary = true;
            this.adxCommandBarButton2007CreateJiraIssue.UpdateCounter = 16;
            this.adxCommandBarButton2007CreateJiraIssue.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton2007CreateJiraIssue_Click);
            // 
            // adxCommandBarButton2007AddComment
            // 
            resources.ApplyResources(this.adxCommandBarButton2007AddComment, "adxCommandBarButton2007AddComment");
            this.adxCommandBarButton2007AddComment.ControlTag = "c855f6dc-4719-4c0e-a1ba-a7515cc2502b";
            this.adxCommandBarButton2007AddComment.Image = 0;
            this.adxCommandBarButton2007AddComment.ImageList = this.o2jImages16;
            this.adxCommandBarButton2007AddComment.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton2007AddComment.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxCommandBarButton2007AddComment.Temporary = true;
            this.adxCommandBarButton2007AddComment.UpdateCounter = 13;
            this.adxCommandBarButton2007AddComment.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton2007AddComment_Click);
            // 
            // adxCommandBarButton2007ForwardJEMH
            // 
            resources.ApplyResources(this.adxCommandBarButton2007ForwardJEMH, "adxCommandBarButton2007ForwardJEMH");
            this.adxCommandBarButton2007ForwardJEMH.ControlTag = "ccc443b6-21ef-4bce-97db-e61ba42ceeed";
            this.adxCommandBarButton2007ForwardJEMH.Image = 2;
            this.adxCommandBarButton2007ForwardJEMH.ImageList = this.o2jImages16;
            this.adxCommandBarButton2007ForwardJEMH.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton2007ForwardJEMH.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxCommandBarButton2007ForwardJEMH.Temporary = true;
            this.adxCommandBarButton2007ForwardJEMH.UpdateCounter = 11;
            this.adxCommandBarButton2007ForwardJEMH.Visible = false;
            this.adxCommandBarButton2007ForwardJEMH.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton2007ForwardJEMH_Click);
            // 
            // adxOlExplorerMainMenu2007
            // 
            resources.ApplyResources(this.adxOlExplorerMainMenu2007, "adxOlExplorerMainMenu2007");
            this.adxOlExplorerMainMenu2007.CommandBarTag = "2fe935ff-fb59-4b04-b6d6-20a8fc14efb2";
            this.adxOlExplorerMainMenu2007.Controls.Add(this.adxCommandBarPopup2007);
            this.adxOlExplorerMainMenu2007.Temporary = true;
            this.adxOlExplorerMainMenu2007.UpdateCounter = 5;
            this.adxOlExplorerMainMenu2007.UseForRibbon = true;
            // 
            // adxCommandBarPopup2007
            // 
            this.adxCommandBarPopup2007.BeforeID = 30010;
            resources.ApplyResources(this.adxCommandBarPopup2007, "adxCommandBarPopup2007");
            this.adxCommandBarPopup2007.Controls.Add(this.adxCommandBarButton2007_ConnectionSettings);
            this.adxCommandBarPopup2007.Controls.Add(this.adxCommandBarButton2007AdvancedConfig);
            this.adxCommandBarPopup2007.Controls.Add(this.adxCommandBarButton2007About);
            this.adxCommandBarPopup2007.ControlTag = "0f194cb5-b59f-4eb4-b4d5-6bfa85e07182";
            this.adxCommandBarPopup2007.Temporary = true;
            this.adxCommandBarPopup2007.UpdateCounter = 6;
            // 
            // adxCommandBarButton2007_ConnectionSettings
            // 
            resources.ApplyResources(this.adxCommandBarButton2007_ConnectionSettings, "adxCommandBarButton2007_ConnectionSettings");
            this.adxCommandBarButton2007_ConnectionSettings.ControlTag = "7aa71528-859e-48e5-9a32-5feaafb38e01";
            this.adxCommandBarButton2007_ConnectionSettings.Image = 5;
            this.adxCommandBarButton2007_ConnectionSettings.ImageList = this.o2jImages16;
            this.adxCommandBarButton2007_ConnectionSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton2007_ConnectionSettings.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxCommandBarButton2007_ConnectionSettings.Temporary = true;
            this.adxCommandBarButton2007_ConnectionSettings.UpdateCounter = 12;
            this.adxCommandBarButton2007_ConnectionSettings.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton2007_ConnectionSettings_Click);
            // 
            // adxCommandBarButton2007AdvancedConfig
            // 
            resources.ApplyResources(this.adxCommandBarButton2007AdvancedConfig, "adxCommandBarButton2007AdvancedConfig");
            this.adxCommandBarButton2007AdvancedConfig.ControlTag = "0e1a29c2-df22-433b-9204-4a49c5a00d2b";
            this.adxCommandBarButton2007AdvancedConfig.Image = 3;
            this.adxCommandBarButton2007AdvancedConfig.ImageList = this.o2jImages16;
            this.adxCommandBarButton2007AdvancedConfig.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton2007AdvancedConfig.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxCommandBarButton2007AdvancedConfig.Temporary = true;
            this.adxCommandBarButton2007AdvancedConfig.UpdateCounter = 11;
            this.adxCommandBarButton2007AdvancedConfig.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton2007AdvancedConfig_Click);
            // 
            // adxCommandBarButton2007About
            // 
            resources.ApplyResources(this.adxCommandBarButton2007About, "adxCommandBarButton2007About");
            this.adxCommandBarButton2007About.ControlTag = "87a4685e-53a1-4247-aa87-49fb567606ea";
            this.adxCommandBarButton2007About.Image = 4;
            this.adxCommandBarButton2007About.ImageList = this.o2jImages16;
            this.adxCommandBarButton2007About.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarButton2007About.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIconAndCaption;
            this.adxCommandBarButton2007About.Temporary = true;
            this.adxCommandBarButton2007About.UpdateCounter = 17;
            this.adxCommandBarButton2007About.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarButton2007About_Click);
            // 
            // Outlook2Jira
            // 
            resources.ApplyResources(this, "$this");
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.Outlook2Jira_AddinInitialize);

        }

        #region IContainerSupport Members

        ///<summary>For internal use.</summary>
        /// <exclude/>
        public override System.ComponentModel.IContainer GetContainer()
        {
            // Creates the container on demand, so callers get a non-null container even if
            // InitializeComponent has not run.
            if (components == null)
                components = new System.ComponentModel.Container();
            return components;
        }
        #endregion

        /// <exclude/> 
        public override void UninstallControls()
        {
            // Adds no behaviour of its own; control removal is left entirely to the base module.
            base.UninstallControls();
        }

        /// <summary>
        /// Startup handler wired to AddinInitialize in InitializeComponent. Its order matters:
        /// folder, then properties, then logging flag, then utils, then button visibility.
        /// </summary>
        private void Outlook2Jira_AddinInitialize(object sender, EventArgs e)
        {
            // On host major version 14 or higher, the command-bar context menu and explorer menu
            // are kept out of the ribbon UI. The ribbon tab and ribbon context menu carry the same
            // commands there, so they do not appear twice.
            if (this.HostMajorVersion >= 14 /*Office 2010*/)
            {
                this.adxContextMenu2007.UseForRibbon = false;
                this.adxOlExplorerMainMenu2007.UseForRibbon = false;
            }

            // initialize class handling O2J config
            string localApplication = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // The per-user folder is created if missing. CreateDirectory does nothing when the
            // folder already exists, so the check only skips a redundant call.
            string folderPath = Path.Combine(localApplication, "Outlook2Jira");

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            // Must run before isLogging and isJEMHActivated, which read the properties initialized
            // here.
            userProperties.initializeProperties(OutlookApp);
            logging = userProperties.isLogging();

            if (logging)
            {
                logger.Debug("Add-in Startup");
            }

          

            // initialize utils class
            utils = new O2JUtils();

            // Both ribbon forward buttons start hidden in InitializeComponent and are shown only
            // here or in the PropertyChanging handler. The command-bar forward button is not
            // toggled by either.
            if (userProperties.isJEMHActivated())
            {
                this.adxRibbonButtonForwardToJEMH.Visible = true;
                this.adxRibbonMenuButtonForwardJEMH.Visible = true;
            }
        }

        /// <summary>
        /// Each settings handler opens a fresh modal form and disposes it once ShowDialog returns.
        /// The ribbon and command-bar variants behave the same.
        /// </summary>
        private void adxRibbonButtonConnectionSettings_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            ConfigLogin configLogin = new ConfigLogin();
            configLogin.ShowDialog();
            configLogin.Dispose();
        }

        private void adxRibbonButtonAdvancedConfig_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            ConfigAdvanced configAdvanced = new ConfigAdvanced();
            // The dialog is shown only if the form has not already been disposed by the time its
            // constructor returns. Dispose afterwards is still called, and a second Dispose on a
            // form has no effect.
            if (!configAdvanced.IsDisposed)
            {
                configAdvanced.ShowDialog();
            }
            configAdvanced.Dispose();
        }

        private void adxRibbonButtonAbout_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            AboutO2J aboutWindow = new AboutO2J();
            aboutWindow.ShowDialog();
            aboutWindow.Dispose();
        }

        private void adxCommandBarButton2007_ConnectionSettings_Click(object sender)
        {
            ConfigLogin configLogin = new ConfigLogin();
            configLogin.ShowDialog();
            configLogin.Dispose();
        }

        private void adxCommandBarButton2007AdvancedConfig_Click(object sender)
        {
            ConfigAdvanced configAdvanced = new ConfigAdvanced();
            if (!configAdvanced.IsDisposed)
            {
                configAdvanced.ShowDialog();
            }
            configAdvanced.Dispose();
        }

        private void adxCommandBarButton2007About_Click(object sender)
        {
            AboutO2J aboutWindow = new AboutO2J();
            aboutWindow.ShowDialog();
            aboutWindow.Dispose();
        }

        /// <summary>
        /// Ribbon handlers pass the context of the window where the control was clicked, such as an
        /// explorer or an open mail inspector.
        /// </summary>
        private void createJiraIssue_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            this.CreateJiraIssue(control.Context);
        }

        /// <summary>
        /// Command-bar buttons have no ribbon context, so the active explorer is used as the
        /// context instead.
        /// </summary>
        private void adxCommandBarButton2007CreateJiraIssue_Click(object sender)
        {
            this.CreateJiraIssue(OutlookApp.ActiveExplorer());
        }

        private void AddJiraComment_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            this.AddJiraComment(control.Context);
        }

        private void adxCommandBarButton2007AddComment_Click(object sender)
        {
            this.AddJiraComment(OutlookApp.ActiveExplorer());
        }

        private void ForwardMailToJEMH_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            this.ForwardMailToJEMH(control.Context);
        }

        private void adxCommandBarButton2007ForwardJEMH_Click(object sender)
        {
            this.ForwardMailToJEMH(OutlookApp.ActiveExplorer());
        }

        /// <summary>
        /// Does nothing when the context yields no mail item. Otherwise it opens the issue dialog
        /// for that item only after the license check passes.
        /// </summary>
        private void CreateJiraIssue(object context)
        {
            Outlook.MailItem mailItem = utils.GetMailItemFromContext(context);
            if (mailItem != null)
            {
                if (IsLicenseValid())
                {
                    CreateIssueDialog createIssueDialog = new CreateIssueDialog(mailItem);
                    if (!createIssueDialog.IsDisposed)
                    {
                        createIssueDialog.ShowDialog();
                    }
                    createIssueDialog.Dispose();
                    // Releases this add-in's reference to the Outlook mail object after the dialog
                    // has closed and been disposed.
                    Marshal.ReleaseComObject(mailItem);
                }
                else
                {
                    // IsLicenseValid has already told the user why, so the action is dropped
                    // silently here.
                    return; // Abort user action (dialog will be shown at license check method)
                }
            }
        }

        /// <summary>
        /// Same flow as CreateJiraIssue, but opens the comment dialog.
        /// </summary>
        private void AddJiraComment(object context)
        {
            Outlook.MailItem mailItem = utils.GetMailItemFromContext(context);
            if (mailItem != null)
            {
                if (IsLicenseValid())
                {
                    AddCommentDialog addCommentDialog = new AddCommentDialog(mailItem);
                    if (!addCommentDialog.IsDisposed)
                    {
                        addCommentDialog.ShowDialog();
                    }
                    addCommentDialog.Dispose();
                    Marshal.ReleaseComObject(mailItem);
                }
                else
                {
                   
                    return; // Abort user action (dialog will be shown at license check method)
                }
            }
        }

        private void ForwardMailToJEMH(object context)
        {
            Outlook.MailItem mailItem = utils.GetMailItemFromContext(context);

            if (mailItem != null)
            {
                if (IsLicenseValid())
                {
                    // Without a stored default profile the user must pick one. With a default
                    // profile, the mail is forwarded straight away with no dialog.
                    string defaultProfile = userProperties.getJEMHDefaultProfileId();
                    if (string.IsNullOrEmpty(defaultProfile))
                    {
                        SelectJEMHProfile selectJEMHProfile = new SelectJEMHProfile(mailItem);

                        // The picker is shown only if it is still alive and has at least one
                        // profile. A null or empty profile list closes the action with nothing
                        // shown.
                        if (!selectJEMHProfile.IsDisposed && selectJEMHProfile.jemhProfiles != null && selectJEMHProfile.jemhProfiles.Count > 0)
                        {
                            selectJEMHProfile.ShowDialog();
                        }
                        selectJEMHProfile.Dispose();
                    }
                    else
                    {
                        utils.forwardMailToJEMH(mailItem, defaultProfile);
                    }
                    Marshal.ReleaseComObject(mailItem);
                }
                else
                {
                    return; // Abort user action (dialog will be shown at license check method)
                }
            }
        }

        /// <summary>
        /// Handles visibility changes for both forward buttons. When the ribbon changes Visible on
        /// either one, the JEMH flag is re-read so both buttons follow the current setting without
        /// a restart, whichever button raised the event.
        /// </summary>
        private void adxRibbonButtonForwardToJEMH_PropertyChanging(object sender, AddinExpress.MSO.ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType.Equals(AddinExpress.MSO.ADXRibbonControlPropertyType.rcpVisible))
            {
                if (userProperties.isJEMHActivated())
                {
                    this.adxRibbonButtonForwardToJEMH.Visible = true;
                    this.adxRibbonMenuButtonForwardJEMH.Visible = true;
                }
                else
                {
                    this.adxRibbonButtonForwardToJEMH.Visible = false;
                    this.adxRibbonMenuButtonForwardJEMH.Visible = false;
                }
            }
        }

        /// <summary>
        /// Gets the Outlook2Jira class instance.
        /// </summary>
        public static Outlook2Jira CurrentInstance
        {
            get
            {
                // Yields null if the running Add-in Express module is not an Outlook2Jira.
                return AddinExpress.MSO.ADXAddinModule.CurrentInstance as Outlook2Jira;
            }
        }

        /// <summary>
        /// Gets the Outlook application object.
        /// </summary>
        public Microsoft.Office.Interop.Outlook._Application OutlookApp
        {
            get
            {
                // Yields null if the host application does not implement the Outlook _Application
                // interface.
                return this.HostApplication as Microsoft.Office.Interop.Outlook._Application;
            }
        }

        /// <summary>
        /// Returns true immediately when checking is switched off. Otherwise it returns true only
        /// when LicenseManager reports a valid license. Every invalid or failing case shows a
        /// message box before returning false.
        /// </summary>
        private bool IsLicenseValid()
        {
            if (!isLicenseCheckEnabled)
            {
                return true;
            } // Using this for manual disable in development

            try
            {
                LicenseManager licenseManager = new LicenseManager();

                bool validLicense = licenseManager.IsLicenseValid();

                if (logging)
                {
                    // Writes the license status, info and version to the debug log, but only when
                    // logging was enabled at startup.
                    logger.Debug("License valid: " + validLicense + " (status: " + licenseManager.licenseStatus +
                        ", info: " + licenseManager.licenseInfo + ", version: " + licenseManager.licenseVersion);
                }

                if (!validLicense)
                {
                    // When the add-in is newer than the plugin, the message shows both versions.
                    // Otherwise it shows the generic invalid-license text with licenseInfo.
                    if (!validLicense && licenseManager.IsAddinNewerThanPlugin())
                    {
                        string warningMessage = String.Format(resMan.GetString("licenseAddinNewerThanPlugin"),
                            licenseManager.GetAddinVersion(), licenseManager.licenseVersion);
                        MessageBox.Show(warningMessage,
                            resMan.GetString("licenseMessageBoxLabel"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    }
                    else
                    {
                        string warningMessage = String.Format(resMan.GetString("licenseInvalid"), licenseManager.licenseInfo);
                        MessageBox.Show(warningMessage,
                           resMan.GetString("licenseMessageBoxLabel"),
                           MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    return false;
                }
                else if (validLicense)
                {
                    return true;
                }

            }
            catch (O2JJiraRestException jrex)
            {
                // A Jira REST failure while checking means the license could not be read, so the
                // user gets the inaccessible-license message and the action is refused.
                string outText = String.Format(resMan.GetString("licenseInaccessible"), jrex.Message);
                MessageBox.Show(outText,
                           resMan.GetString("licenseMessageBoxLabel"),
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception ex)
            {
                // Any other exception shows its raw message, and control falls through to the
                // final return false.
                MessageBox.Show(ex.Message, resMan.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }
    }
}
