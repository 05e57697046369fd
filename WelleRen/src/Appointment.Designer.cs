namespace WelleRen
{
    partial class Appointment : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        private System.ComponentModel.IContainer components;

        public Appointment()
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
            this.tbAppointment = this.Factory.CreateRibbonTab();
            this.grpFenroDor = this.Factory.CreateRibbonGroup();
            this.cmdAppointment = this.Factory.CreateRibbonToggleButton();
            this.tbAppointment.SuspendLayout();
            this.grpFenroDor.SuspendLayout();
            // 
            // tbAppointment
            // 
            this.tbAppointment.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.tbAppointment.ControlId.OfficeId = "TabAppointment";
            this.tbAppointment.Groups.Add(this.grpFenroDor);
            this.tbAppointment.Label = "TabAppointment";
            this.tbAppointment.Name = "tbAppointment";
            // 
            // grpFenroDor
            // 
            this.grpFenroDor.Items.Add(this.cmdAppointment);
            this.grpFenroDor.Label = "FenroDor";
            this.grpFenroDor.Name = "grpFenroDor";
            // 
            // cmdAppointment
            // 
            this.cmdAppointment.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.cmdAppointment.Image = global::WelleRen.Properties.Resources.logo;
            this.cmdAppointment.Label = "FenroDor for Outlook";
            this.cmdAppointment.Name = "cmdAppointment";
            this.cmdAppointment.ShowImage = true;
            this.cmdAppointment.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.cmdAppointment_Click);
            // 
            // Appointment
            // 
            this.Name = "Appointment";
            this.RibbonType = "Microsoft.Outlook.Appointment";
            this.Tabs.Add(this.tbAppointment);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.Appointment_Load);
            this.tbAppointment.ResumeLayout(false);
            this.tbAppointment.PerformLayout();
            this.grpFenroDor.ResumeLayout(false);
            this.grpFenroDor.PerformLayout();

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tbAppointment;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpFenroDor;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton cmdAppointment;
    }

    partial class ThisRibbonCollection
    {
        internal Appointment Appointment
        {
            get { return this.GetRibbon<Appointment>(); }
        }
    }
}
