#pragma warning disable 1591

namespace ConnectorUI {
    
    
    /// <summary>
    /// MOCprogressBar
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class MOCprogressBar : global::System.Windows.Controls.UserControl, global::System.Windows.Markup.IComponentConnector {
        
        internal ConnectorUI.MOCprogressBar UserControl;
        
        internal global::System.Windows.Media.Animation.BeginStoryboard MOCprogressBar_BeginStoryboard;
        
        internal global::System.Windows.Controls.Grid LayoutRoot;
        
        internal global::System.Windows.Shapes.Rectangle __;

        internal global::System.Windows.Shapes.Rectangle Heighlight;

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
            global::System.Uri resourceLocater = new global::System.Uri("/ConnectorUI;component/mocprogressbar.xaml", System.UriKind.Relative);

            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.UserControl = ((ConnectorUI.MOCprogressBar)(target));
            return;
            case 2:
            this.MOCprogressBar_BeginStoryboard = ((global::System.Windows.Media.Animation.BeginStoryboard)(target));
            return;
            case 3:
            this.LayoutRoot = ((global::System.Windows.Controls.Grid)(target));
            return;
            case 4:
            this.__ = ((global::System.Windows.Shapes.Rectangle)(target));
            return;
            case 5:
            this.Heighlight = ((global::System.Windows.Shapes.Rectangle)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
