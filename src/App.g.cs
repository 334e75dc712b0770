// The half of App that Silverlight's build generates from App.xaml.
#region Using Directives
using System;
using System.Windows;
#endregion

namespace IEEE8021xUploader
{
    public partial class App
    {
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri("/IEEE8021xUploader;component/App.xaml", UriKind.Relative));
        }
    }
}
