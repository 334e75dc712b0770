// The half of MainPage that Silverlight's build generates from MainPage.xaml: a field for each
// x:Name, set once the XAML is loaded.
#region Using Directives
using System;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace IEEE8021xUploader
{
    public partial class MainPage
    {
        internal Grid LayoutRoot;
        internal TextBlock txtblock_cacert;
        internal TextBox cacertfilename;
        internal Button CABrowseBtn;
        internal Button CAInstallBtn;
        internal Button CADeleteBtn;
        internal TextBlock isCAInstalledText;
        internal TextBlock txtblock_clientcert;
        internal TextBox clientcertfilename;
        internal Button ClientCertiBrowseBtn;
        internal Button ClientCertiInstallBtn;
        internal Button ClientCertiDeleteBtn;
        internal TextBlock isClientCertiInstalledText;
        internal TextBlock txtblock_keyfile;
        internal TextBox keyfilename;
        internal Button ClientKeyBrowseBtn;
        internal Button ClientKeyInstallBtn;
        internal Button ClientKeyDeleteBtn;
        internal TextBlock isClientKeyInstalledText;

        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri("/IEEE8021xUploader;component/MainPage.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            txtblock_cacert = (TextBlock)FindName("txtblock_cacert");
            cacertfilename = (TextBox)FindName("cacertfilename");
            CABrowseBtn = (Button)FindName("CABrowseBtn");
            CAInstallBtn = (Button)FindName("CAInstallBtn");
            CADeleteBtn = (Button)FindName("CADeleteBtn");
            isCAInstalledText = (TextBlock)FindName("isCAInstalledText");
            txtblock_clientcert = (TextBlock)FindName("txtblock_clientcert");
            clientcertfilename = (TextBox)FindName("clientcertfilename");
            ClientCertiBrowseBtn = (Button)FindName("ClientCertiBrowseBtn");
            ClientCertiInstallBtn = (Button)FindName("ClientCertiInstallBtn");
            ClientCertiDeleteBtn = (Button)FindName("ClientCertiDeleteBtn");
            isClientCertiInstalledText = (TextBlock)FindName("isClientCertiInstalledText");
            txtblock_keyfile = (TextBlock)FindName("txtblock_keyfile");
            keyfilename = (TextBox)FindName("keyfilename");
            ClientKeyBrowseBtn = (Button)FindName("ClientKeyBrowseBtn");
            ClientKeyInstallBtn = (Button)FindName("ClientKeyInstallBtn");
            ClientKeyDeleteBtn = (Button)FindName("ClientKeyDeleteBtn");
            isClientKeyInstalledText = (TextBlock)FindName("isClientKeyInstalledText");
        }
    }
}
