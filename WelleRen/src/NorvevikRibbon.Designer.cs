namespace WelleRen
{
    partial class NorvevikRibbon
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.TabMail = this.Factory.CreateRibbonTab();
            this.grpFenroDor = this.Factory.CreateRibbonGroup();
            this.box1 = this.Factory.CreateRibbonBox();
            this.cmdFenroDorTabMail = this.Factory.CreateRibbonToggleButton();
            this.TabCalendar = this.Factory.CreateRibbonTab();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.box2 = this.Factory.CreateRibbonBox();
            this.cmdFenroDorTabCaledar = this.Factory.CreateRibbonToggleButton();
            this.TabContacts = this.Factory.CreateRibbonTab();
            this.group2 = this.Factory.CreateRibbonGroup();
            this.box3 = this.Factory.CreateRibbonBox();
            this.cmdFenroDorTabContacts = this.Factory.CreateRibbonToggleButton();
            this.TabTasks = this.Factory.CreateRibbonTab();
            this.group3 = this.Factory.CreateRibbonGroup();
            this.box4 = this.Factory.CreateRibbonBox();
            this.cmdFenroDorTabTasks = this.Factory.CreateRibbonToggleButton();
            this.TabNotes = this.Factory.CreateRibbonTab();
            this.group4 = this.Factory.CreateRibbonGroup();
            this.box5 = this.Factory.CreateRibbonBox();
            this.cmdFenroDorTabNotes = this.Factory.CreateRibbonToggleButton();
            this.TabJournals = this.Factory.CreateRibbonTab();
            this.group5 = this.Factory.CreateRibbonGroup();
            this.box6 = this.Factory.CreateRibbonBox();
            this.cmdFenroDorTabJurnals = this.Factory.CreateRibbonToggleButton();
            this.TabMail.SuspendLayout();
            this.grpFenroDor.SuspendLayout();
            this.box1.SuspendLayout();
            this.TabCalendar.SuspendLayout();
            this.group1.SuspendLayout();
            this.box2.SuspendLayout();
            this.TabContacts.SuspendLayout();
            this.group2.SuspendLayout();
            this.box3.SuspendLayout();
            this.TabTasks.SuspendLayout();
            this.group3.SuspendLayout();
            this.box4.SuspendLayout();
            this.TabNotes.SuspendLayout();
            this.group4.SuspendLayout();
            this.box5.SuspendLayout();
            this.TabJournals.SuspendLayout();
            this.group5.SuspendLayout();
            this.box6.SuspendLayout();
            // 
            // TabMail
            // 
            this.TabMail.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.TabMail.ControlId.OfficeId = "TabMail";
            this.TabMail.Groups.Add(this.grpFenroDor);
            this.TabMail.Label = "TabMail";
            this.TabMail.Name = "TabMail";
            // 
            // grpFenroDor
            // 
            this.grpFenroDor.Items.Add(this.box1);
            this.grpFenroDor.Label = "FenroDor";
            this.grpFenroDor.Name = "grpFenroDor";
            // 
            // box1
            // 
            this.box1.Items.Add(this.cmdFenroDorTabMail);
            this.box1.Name = "box1";
            // 
            // cmdFenroDorTabMail
            // 
            this.cmdFenroDorTabMail.Checked = true;
            this.cmdFenroDorTabMail.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.cmdFenroDorTabMail.Image = global::WelleRen.Properties.Resources.logo;
            this.cmdFenroDorTabMail.Label = "FenroDor for Outlook";
            this.cmdFenroDorTabMail.Name = "cmdFenroDorTabMail";
            this.cmdFenroDorTabMail.ShowImage = true;
            this.cmdFenroDorTabMail.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.cmdFenroDorRibbon_Click);
            // 
            // TabCalendar
            // 
            this.TabCalendar.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.TabCalendar.ControlId.OfficeId = "TabCalendar";
            this.TabCalendar.Groups.Add(this.group1);
            this.TabCalendar.Label = "TabCalendar";
            this.TabCalendar.Name = "TabCalendar";
            // 
            // group1
            // 
            this.group1.Items.Add(this.box2);
            this.group1.Label = "FenroDor";
            this.group1.Name = "group1";
            // 
            // box2
            // 
            this.box2.Items.Add(this.cmdFenroDorTabCaledar);
            this.box2.Name = "box2";
            // 
            // cmdFenroDorTabCaledar
            // 
            this.cmdFenroDorTabCaledar.Checked = true;
            this.cmdFenroDorTabCaledar.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.cmdFenroDorTabCaledar.Image = global::WelleRen.Properties.Resources.logo;
            this.cmdFenroDorTabCaledar.Label = "FenroDor for Outlook";
            this.cmdFenroDorTabCaledar.Name = "cmdFenroDorTabCaledar";
            this.cmdFenroDorTabCaledar.ShowImage = true;
            this.cmdFenroDorTabCaledar.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.cmdFenroDorRibbon_Click);
            // 
            // TabContacts
            // 
            this.TabContacts.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.TabContacts.ControlId.OfficeId = "TabContacts";
            this.TabContacts.Groups.Add(this.group2);
            this.TabContacts.Label = "TabContacts";
            this.TabContacts.Name = "TabContacts";
            // 
            // group2
            // 
            this.group2.Items.Add(this.box3);
            this.group2.Label = "FenroDor";
            this.group2.Name = "group2";
            // 
            // box3
            // 
            this.box3.Items.Add(this.cmdFenroDorTabContacts);
            this.box3.Name = "box3";
            // 
            // cmdFenroDorTabContacts
            // 
            this.cmdFenroDorTabContacts.Checked = true;
            this.cmdFenroDorTabContacts.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.cmdFenroDorTabContacts.Image = global::WelleRen.Properties.Resources.logo;
            this.cmdFenroDorTabContacts.Label = "FenroDor for Outlook";
            this.cmdFenroDorTabContacts.Name = "cmdFenroDorTabContacts";
            this.cmdFenroDorTabContacts.ShowImage = true;
            this.cmdFenroDorTabContacts.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.cmdFenroDorRibbon_Click);
            // 
            // TabTasks
            // 
            this.TabTasks.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.TabTasks.ControlId.OfficeId = "TabTasks";
            this.TabTasks.Groups.Add(this.group3);
            this.TabTasks.Label = "TabTasks";
            this.TabTasks.Name = "TabTasks";
            // 
            // group3
            // 
            this.group3.Items.Add(this.box4);
            this.group3.Label = "FenroDor";
            this.group3.Name = "group3";
            // 
            // box4
            // 
            this.box4.Items.Add(this.cmdFenroDorTabTasks);
            this.box4.Name = "box4";
            // 
            // cmdFenroDorTabTasks
            // 
            this.cmdFenroDorTabTasks.Checked = true;
            this.cmdFenroDorTabTasks.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.cmdFenroDorTabTasks.Image = global::WelleRen.Properties.Resources.logo;
            this.cmdFenroDorTabTasks.Label = "FenroDor for Outlook";
            this.cmdFenroDorTabTasks.Name = "cmdFenroDorTabTasks";
            this.cmdFenroDorTabTasks.ShowImage = true;
            this.cmdFenroDorTabTasks.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.cmdFenroDorRibbon_Click);
            // 
            // TabNotes
            // 
            this.TabNotes.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.TabNotes.ControlId.OfficeId = "TabNotes";
            this.TabNotes.Groups.Add(this.group4);
            this.TabNotes.Label = "TabNotes";
            this.TabNotes.Name = "TabNotes";
            // 
            // group4
            // 
            this.group4.Items.Add(this.box5);
            this.group4.Label = "FenroDor";
            this.group4.Name = "group4";
            // 
            // box5
            // 
            this.box5.Items.Add(this.cmdFenroDorTabNotes);
            this.box5.Name = "box5";
            // 
            // cmdFenroDorTabNotes
            // 
            this.cmdFenroDorTabNotes.Checked = true;
            this.cmdFenroDorTabNotes.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.cmdFenroDorTabNotes.Image = global::WelleRen.Properties.Resources.logo;
            this.cmdFenroDorTabNotes.Label = "FenroDor for Outlook";
            this.cmdFenroDorTabNotes.Name = "cmdFenroDorTabNotes";
            this.cmdFenroDorTabNotes.ShowImage = true;
            this.cmdFenroDorTabNotes.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.cmdFenroDorRibbon_Click);
            // 
            // TabJournals
            // 
            this.TabJournals.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.TabJournals.ControlId.OfficeId = "TabJournals";
            this.TabJournals.Groups.Add(this.group5);
            this.TabJournals.Label = "TabJournals";
            this.TabJournals.Name = "TabJournals";
            // 
            // group5
            // 
            this.group5.Items.Add(this.box6);
            this.group5.Label = "FenroDor";
            this.group5.Name = "group5";
            // 
            // box6
            // 
            this.box6.Items.Add(this.cmdFenroDorTabJurnals);
            this.box6.Name = "box6";
            // 
            // cmdFenroDorTabJurnals
            // 
            this.cmdFenroDorTabJurnals.Checked = true;
            this.cmdFenroDorTabJurnals.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.cmdFenroDorTabJurnals.Image = global::WelleRen.Properties.Resources.logo;
            this.cmdFenroDorTabJurnals.Label = "FenroDor for Outlook";
            this.cmdFenroDorTabJurnals.Name = "cmdFenroDorTabJurnals";
            this.cmdFenroDorTabJurnals.ShowImage = true;
            this.cmdFenroDorTabJurnals.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.cmdFenroDorRibbon_Click);
            // 
            // NorvevikRibbon
            // 
            this.Name = "NorvevikRibbon";
            this.RibbonType = "Microsoft.Outlook.Explorer";
            this.Tabs.Add(this.TabMail);
            this.Tabs.Add(this.TabCalendar);
            this.Tabs.Add(this.TabContacts);
            this.Tabs.Add(this.TabTasks);
            this.Tabs.Add(this.TabNotes);
            this.Tabs.Add(this.TabJournals);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.NorvevikRibbon_Load);
            this.TabMail.ResumeLayout(false);
            this.TabMail.PerformLayout();
            this.grpFenroDor.ResumeLayout(false);
            this.grpFenroDor.PerformLayout();
            this.box1.ResumeLayout(false);
            this.box1.PerformLayout();
            this.TabCalendar.ResumeLayout(false);
            this.TabCalendar.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.box2.ResumeLayout(false);
            this.box2.PerformLayout();
            this.TabContacts.ResumeLayout(false);
            this.TabContacts.PerformLayout();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            this.box3.ResumeLayout(false);
            this.box3.PerformLayout();
            this.TabTasks.ResumeLayout(false);
            this.TabTasks.PerformLayout();
            this.group3.ResumeLayout(false);
            this.group3.PerformLayout();
            this.box4.ResumeLayout(false);
            this.box4.PerformLayout();
            this.TabNotes.ResumeLayout(false);
            this.TabNotes.PerformLayout();
            this.group4.ResumeLayout(false);
            this.group4.PerformLayout();
            this.box5.ResumeLayout(false);
            this.box5.PerformLayout();
            this.TabJournals.ResumeLayout(false);
            this.TabJournals.PerformLayout();
            this.group5.ResumeLayout(false);
            this.group5.PerformLayout();
            this.box6.ResumeLayout(false);
            this.box6.PerformLayout();
		}
		#endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab TabMail;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpFenroDor;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box1;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton cmdFenroDorTabMail;
        private Microsoft.Office.Tools.Ribbon.RibbonTab TabCalendar;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group1;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box2;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton cmdFenroDorTabCaledar;
        private Microsoft.Office.Tools.Ribbon.RibbonTab TabContacts;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group2;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box3;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton cmdFenroDorTabContacts;
        private Microsoft.Office.Tools.Ribbon.RibbonTab TabTasks;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group3;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box4;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton cmdFenroDorTabTasks;
        private Microsoft.Office.Tools.Ribbon.RibbonTab TabNotes;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group4;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box5;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton cmdFenroDorTabNotes;
        private Microsoft.Office.Tools.Ribbon.RibbonTab TabJournals;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup group5;
        internal Microsoft.Office.Tools.Ribbon.RibbonBox box6;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton cmdFenroDorTabJurnals;
    }

    partial class ThisRibbonCollection
    {
        internal NorvevikRibbon NorvevikRibbon
        {
            get { return this.GetRibbon<NorvevikRibbon>(); }
        }

        internal ThisRibbonCollection this[Microsoft.Office.Interop.Outlook.Inspector inspector]
        {
            get { return this.GetRibbonContextCollection<ThisRibbonCollection>(inspector); }
        }

        internal ThisRibbonCollection this[Microsoft.Office.Interop.Outlook.Explorer explorer]
        {
            get { return this.GetRibbonContextCollection<ThisRibbonCollection>(explorer); }
        }

        internal NewMailMessage NewMailMessageRibbon
        {
            get { return this.GetRibbon<NewMailMessage>(); }
        }

        internal TabTasks Tasks
        {
            get { return this.GetRibbon<TabTasks>(); }
        }
    }
}
