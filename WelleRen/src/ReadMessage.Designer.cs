namespace WelleRen
{
    partial class ReadMessage : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        private System.ComponentModel.IContainer components;

        public ReadMessage()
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
            this.tbReadMessage = this.Factory.CreateRibbonTab();
            this.grpWelleRen = this.Factory.CreateRibbonGroup();
            this.cmdReadMessage = this.Factory.CreateRibbonToggleButton();
            this.tbReadMessage.SuspendLayout();
            this.grpWelleRen.SuspendLayout();
            // 
            // tbReadMessage
            // 
            this.tbReadMessage.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.tbReadMessage.ControlId.OfficeId = "TabReadMessage";
            this.tbReadMessage.Groups.Add(this.grpWelleRen);
            this.tbReadMessage.Label = "TabReadMessage";
            this.tbReadMessage.Name = "tbReadMessage";
            // 
            // grpWelleRen
            // 
            this.grpWelleRen.Items.Add(this.cmdReadMessage);
            this.grpWelleRen.Label = "FenroDor";
            this.grpWelleRen.Name = "grpWelleRen";
            // 
            // cmdReadMessage
            // 
            this.cmdReadMessage.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.cmdReadMessage.Image = global::WelleRen.Properties.Resources.logo;
            this.cmdReadMessage.Label = "FenroDor for Outlook";
            this.cmdReadMessage.Name = "cmdReadMessage";
            this.cmdReadMessage.ShowImage = true;
            this.cmdReadMessage.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.cmdReadMessage_Click);
            // 
            // ReadMessage
            // 
            this.Name = "ReadMessage";
            this.RibbonType = "Microsoft.Outlook.Mail.Read";
            this.Tabs.Add(this.tbReadMessage);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.ReadMessage_Load);
            this.tbReadMessage.ResumeLayout(false);
            this.tbReadMessage.PerformLayout();
            this.grpWelleRen.ResumeLayout(false);
            this.grpWelleRen.PerformLayout();

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tbReadMessage;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpWelleRen;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton cmdReadMessage;
    }

    partial class ThisRibbonCollection
    {
        internal ReadMessage ReadMessage
        {
            get { return this.GetRibbon<ReadMessage>(); }
        }
    }
}
