#pragma warning disable 1591

namespace ConnectorUI {
    
    
    /// <summary>
    /// UC_B_AddSite
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class UC_B_AddSite : global::System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector {
        
        internal ConnectorUI.UC_B_AddSite UserControl;
        
        internal global::System.Windows.Controls.Grid LayoutRoot;
        
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            global::System.Uri resourceLocater = new global::System.Uri("/ConnectorUI;component/uc_b_addsite.xaml", System.UriKind.Relative);

            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.UserControl = ((ConnectorUI.UC_B_AddSite)(target));
            return;
            case 2:
            this.LayoutRoot = ((global::System.Windows.Controls.Grid)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
