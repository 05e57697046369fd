namespace WelleRen
{
    partial class NewMailMessage : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        private System.ComponentModel.IContainer components;

        public NewMailMessage()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">The tue value indicates whether managed resources should be released; otherwise, false.</param>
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
            this.cmdWelleRen = this.Factory.CreateRibbonToggleButton();
            this.TabNewMailMessage = this.Factory.CreateRibbonTab();
            Microsoft.Office.Tools.Ribbon.RibbonGroup grpWelleRen;
            grpWelleRen = this.Factory.CreateRibbonGroup();
            grpWelleRen.SuspendLayout();
            this.TabNewMailMessage.SuspendLayout();
            // 
            // grpWelleRen
            // 
            grpWelleRen.Items.Add(this.cmdWelleRen);
            grpWelleRen.Label = "FenroDor";
            grpWelleRen.Name = "grpWelleRen";
            grpWelleRen.Tag = "";
            // 
            // cmdWelleRen
            // 
            this.cmdWelleRen.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.cmdWelleRen.Image = global::WelleRen.Properties.Resources.logo;
            this.cmdWelleRen.Label = "FenroDor for Outlook";
            this.cmdWelleRen.Name = "cmdWelleRen";
            this.cmdWelleRen.ShowImage = true;
            this.cmdWelleRen.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.cmdWelleRen_Click);
            // 
            // TabNewMailMessage
            // 
            this.TabNewMailMessage.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.TabNewMailMessage.ControlId.OfficeId = "TabNewMailMessage";
            this.TabNewMailMessage.Groups.Add(grpWelleRen);
            this.TabNewMailMessage.Label = "TabNewMailMessage";
            this.TabNewMailMessage.Name = "TabNewMailMessage";
            // 
            // NewMailMessage
            // 
            this.Name = "NewMailMessage";
            this.RibbonType = "Microsoft.Outlook.Mail.Compose";
            this.Tabs.Add(this.TabNewMailMessage);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.NewMailMessage_Load);
            grpWelleRen.ResumeLayout(false);
            grpWelleRen.PerformLayout();
            this.TabNewMailMessage.ResumeLayout(false);
            this.TabNewMailMessage.PerformLayout();

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab TabNewMailMessage;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton cmdWelleRen;
    }

    partial class ThisRibbonCollection
    {
        internal NewMailMessage NewMailMessage
        {
            get { return this.GetRibbon<NewMailMessage>(); }
        }
    }
}
