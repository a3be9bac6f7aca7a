namespace FindPrivateKeyWpf {
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.5.0")]
        public void InitializeComponent() {
            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.5.0")]
        public static void Main() {
            FindPrivateKeyWpf.App app = new FindPrivateKeyWpf.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
