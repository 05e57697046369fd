#pragma warning disable 1591

namespace ConnectorUI {
    
    
    /// <summary>
    /// UC_Refresh
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class UC_Refresh : global::System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector {
        
        internal ConnectorUI.UC_Refresh UserControl;
        
        internal global::System.Windows.Controls.Grid LayoutRoot;
        
        internal global::System.Windows.Controls.Button Refresh;
        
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
            global::System.Uri resourceLocater = new global::System.Uri("/ConnectorUI;component/uc_refresh.xaml", System.UriKind.Relative);

            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.UserControl = ((ConnectorUI.UC_Refresh)(target));
            return;
            case 2:
            this.LayoutRoot = ((global::System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.Refresh = ((global::System.Windows.Controls.Button)(target));
            
            #line 15 "..\..\UC_Refresh.xaml"
            this.Refresh.Click += new System.Windows.RoutedEventHandler(this.Refresh_Click);
            
            #line default
            #line hidden
            
            #line 15 "..\..\UC_Refresh.xaml"
            this.Refresh.GotFocus += new System.Windows.RoutedEventHandler(this.Refresh_GotFocus);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
