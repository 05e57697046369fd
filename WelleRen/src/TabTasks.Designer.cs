 namespace WelleRen
{
    partial class TabTasks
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
            this.tbTasks = this.Factory.CreateRibbonTab();
            this.grpTasks = this.Factory.CreateRibbonGroup();
            this.cmdTasks = this.Factory.CreateRibbonToggleButton();
            this.tbTasks.SuspendLayout();
            this.grpTasks.SuspendLayout();
            // 
            // tbTasks
            // 
            this.tbTasks.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.tbTasks.ControlId.OfficeId = "TabTasks";
            this.tbTasks.Groups.Add(this.grpTasks);
            this.tbTasks.Label = "TabTasks";
            this.tbTasks.Name = "tbTasks";
            // 
            // grpTasks
            // 
            this.grpTasks.Items.Add(this.cmdTasks);
            this.grpTasks.Label = "FenroDor";
            this.grpTasks.Name = "grpTasks";
            // 
            // cmdTasks
            // 
            this.cmdTasks.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.cmdTasks.Image = global::WelleRen.Properties.Resources.logo;
            this.cmdTasks.Label = "FenroDor for Outlook";
            this.cmdTasks.Name = "cmdTasks";
            this.cmdTasks.ShowImage = true;
            this.cmdTasks.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.cmdTasks_Click);
            // 
            // TabTasks
            // 
            this.Name = "TabTasks";
            this.RibbonType = "Microsoft.Outlook.Task";
            this.Tabs.Add(this.tbTasks);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.Tasks_Load);
            this.tbTasks.ResumeLayout(false);
            this.tbTasks.PerformLayout();
            this.grpTasks.ResumeLayout(false);
            this.grpTasks.PerformLayout();
		}
		#endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tbTasks;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpTasks;
        internal Microsoft.Office.Tools.Ribbon.RibbonToggleButton cmdTasks;
    }
} 
