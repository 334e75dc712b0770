/*
 * Lets the user pick a CA certificate, a client certificate and a client key file in the browser,
 * then send each to the serving device or ask the device to remove it. Each Browse handler reads
 * its file into a text field. Each Install or Delete handler builds an XML body in msg with type
 * 1, 2 or 3 and calls DoRequest, which posts the body asynchronously to a CGI path on the page's
 * own host. When a response arrives, the page's OnSuccessInstall script function is called.
 * SetInstalled is exposed to page script, which can call it to show each row's status and enable
 * that row's buttons.
 */
#region Using Directives
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Browser;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Controls.Primitives;
using System.Threading;
using IEEE8021xUploader.Resources;
#endregion

namespace IEEE8021xUploader
{
    [ScriptableType]
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Each of these is set by a successful Browse and never set back to null, so once a file
        /// has been chosen, its Install button keeps working.
        /// </summary>
        private Stream _fs_ca;
        private Stream _fs_clientcerti;
        private Stream _fs_clientKey;
        /// <summary>
        /// Holds the file text read at Browse time. Install sends this text as CertData and its
        /// Length as CertLength.
        /// </summary>
        private string _caDataStr;
        private string _clientCertiDataStr;
        private string _ClientKeyDataStr;
        /// <summary>
        /// Holds the body of the next request. Every Install or Delete click overwrites it, and it
        /// is cleared after a response.
        /// </summary>
        private string msg;
        private string _host;
        private string _ipaddr;
        private string _port;

        public MainPage()
        {
            InitializeComponent();

            // Marking right-button presses handled stops them from reaching the plug-in, so no
            // default context menu appears.
            this.MouseRightButtonDown += (sender, e) => { e.Handled = true; };
            _ipaddr = HtmlPage.Document.DocumentUri.Host;
            // Uri.Port supplies the scheme's default port when the address has none. For example,
            // a plain http page without a port gives 80.
            _port = HtmlPage.Document.DocumentUri.Port.ToString();

            // Registers this control under that name so page script can reach its ScriptableMember
            // methods, such as SetInstalled.
            HtmlPage.RegisterScriptableObject("IEEE8021xUploaderControl", this);

            // Only when the platform is Win32NT and the version string contains 5.1.2600 is %254
            // inserted before a closing bracket in the host. For example, [fe80::1] becomes
            // [fe80::1%254]. Hosts without a bracket are unchanged.
            if (Environment.OSVersion.Platform.ToString().Equals("Win32NT"))
            {
                if (Environment.OSVersion.Version.ToString().Contains("5.1.2600"))
                {
                    _ipaddr = _ipaddr.Replace("]", "%254]");
                }
            }

            // Both schemes keep the page's own host and port, so requests stay same-origin.
            if (HtmlPage.Document.DocumentUri.AbsoluteUri.StartsWith("https"))
                _host = "https://" + _ipaddr + ":" + _port;
            else
                _host = "http://" + _ipaddr + ":" + _port;

            SetText();
        }

        private void SetText()
        {
            txtblock_cacert.Text = Strings.TXTBLK_CACERT;
            txtblock_clientcert.Text = Strings.TXTBLK_CLIENTCERT;
            txtblock_keyfile.Text = Strings.TXTBLK_CLIENTKEY;

            CABrowseBtn.Content = Strings.BTN_BROWSE;
            ClientCertiBrowseBtn.Content = Strings.BTN_BROWSE;
            ClientKeyBrowseBtn.Content = Strings.BTN_BROWSE;

            CAInstallBtn.Content = Strings.BTN_INSTALL;
            ClientCertiInstallBtn.Content = Strings.BTN_INSTALL;
            ClientKeyInstallBtn.Content = Strings.BTN_INSTALL;

            CADeleteBtn.Content = Strings.BTN_DELETE;
            ClientCertiDeleteBtn.Content = Strings.BTN_DELETE;
            ClientKeyDeleteBtn.Content = Strings.BTN_DELETE;
        }

        /// <summary>
        /// Sets one row's status text, colour and buttons. Installed disables Browse and Install
        /// and enables only Delete, while not installed reverses all three. certname must be
        /// exactly CA, ClientCerti or ClientKey. Any other value, including null, matches no case
        /// and changes nothing.
        /// </summary>
        [ScriptableMember]
        public void SetInstalled(String certname, bool isInstalled)
        {
            switch (certname)
            {
                case "CA":
                    if (isInstalled == true)
                    {
                        isCAInstalledText.Text = Strings.TXTBLK_INSTALLED;
                        isCAInstalledText.Foreground = new SolidColorBrush(Colors.Cyan);

                        CABrowseBtn.IsEnabled = false;
                        CAInstallBtn.IsEnabled = false;
                        CADeleteBtn.IsEnabled = true;
                    }
                    else
                    {
                        isCAInstalledText.Text = Strings.TXTBLK_NOTAVAILABLE;
                        isCAInstalledText.Foreground = new SolidColorBrush(Colors.Red);

                        CABrowseBtn.IsEnabled = true;
                        CAInstallBtn.IsEnabled = true;
                        CADeleteBtn.IsEnabled = false;
                    }
                    break;

                case "ClientCerti":
                    if (isInstalled == true)
                    {
                        isClientCertiInstalledText.Text = Strings.TXTBLK_INSTALLED;
                        isClientCertiInstalledText.Foreground = new SolidColorBrush(Colors.Cyan);

                        ClientCertiBrowseBtn.IsEnabled = false;
                        ClientCertiInstallBtn.IsEnabled = false;
                        ClientCertiDeleteBtn.IsEnabled = true;
                    }
                    else
                    {
                        isClientCertiInstalledText.Text = Strings.TXTBLK_NOTAVAILABLE;
                        isClientCertiInstalledText.Foreground = new SolidColorBrush(Colors.Red);

                        ClientCertiBrowseBtn.IsEnabled = true;
                        ClientCertiInstallBtn.IsEnabled = true;
                        ClientCertiDeleteBtn.IsEnabled = false;
                    }
                    break;

                case "ClientKey":
                    if (isInstalled == true)
                    {
                        isClientKeyInstalledText.Text = Strings.TXTBLK_INSTALLED;
                        isClientKeyInstalledText.Foreground = new SolidColorBrush(Colors.Cyan);

                        ClientKeyBrowseBtn.IsEnabled = false;
                        ClientKeyInstallBtn.IsEnabled = false;
                        ClientKeyDeleteBtn.IsEnabled = true;
                    }
                    else
                    {
                        isClientKeyInstalledText.Text = Strings.TXTBLK_NOTAVAILABLE;
                        isClientKeyInstalledText.Foreground = new SolidColorBrush(Colors.Red);

                        ClientKeyBrowseBtn.IsEnabled = true;
                        ClientKeyInstallBtn.IsEnabled = true;
                        ClientKeyDeleteBtn.IsEnabled = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// A cancelled dialog leaves the name, stream and text from any earlier pick unchanged.
        /// </summary>
        private void CABrowseBtn_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Multiselect = false;
            // The filter has the form label|pattern, so the dialog lists only .crt files under the
            // localized label.
            ofd.Filter = Strings.TXTBLK_CACERT + "(*.crt)|*.crt";

            if (ofd.ShowDialog() == true)
            {
                cacertfilename.Text = ofd.File.Name;
                // The stream stays in the field, closed once read. The Install handlers test this
                // field, not the text, to decide whether a file was chosen.
                _fs_ca = ofd.File.OpenRead();
                if (_fs_ca == null)
                    MessageBox.Show(Strings.MSG_FILEREADERR);
                else
                {
                    StreamReader sr = new StreamReader(_fs_ca);
                    // An empty file gives empty text, not the previous file's.
                    _caDataStr = sr.ReadToEnd();
                    // Closing the reader also closes _fs_ca. The field stays non-null, which is
                    // all the Install handler tests.
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// Follows the same flow as the CA browse, but for the client certificate, and its text
        /// goes to _clientCertiDataStr.
        /// </summary>
        private void ClientCertiBrowseBtn_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Multiselect = false;
            ofd.Filter = Strings.TXTBLK_CLIENTCERT + "(*.crt)|*.crt";

            if (ofd.ShowDialog() == true)
            {
                clientcertfilename.Text = ofd.File.Name;
                _fs_clientcerti = ofd.File.OpenRead();
                if (_fs_clientcerti == null)
                    MessageBox.Show(Strings.MSG_FILEREADERR);
                else
                {
                    StreamReader sr = new StreamReader(_fs_clientcerti);
                    _clientCertiDataStr = sr.ReadToEnd();
                    sr.Close();
                }
            }
        }

        /// <summary>
        /// Follows the same flow again, but the dialog lists .pem files and the text goes to
        /// _ClientKeyDataStr.
        /// </summary>
        private void ClientKeyBrowseBtn_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Multiselect = false;
            ofd.Filter = Strings.TXTBLK_CLIENTKEY + "(*.pem)|*.pem";

            if (ofd.ShowDialog() == true)
            {
                keyfilename.Text = ofd.File.Name;
                _fs_clientKey = ofd.File.OpenRead();
                if (_fs_clientKey == null)
                    MessageBox.Show(Strings.MSG_FILEREADERR);
                else
                {
                    StreamReader sr = new StreamReader(_fs_clientKey);
                    _ClientKeyDataStr = sr.ReadToEnd();
                    sr.Close();
                }
            }
        }

        private void CAInstallBtn_Click(object sender, RoutedEventArgs e)
        {
            // Only a missing stream is checked here; a chosen file always leaves its text, maybe
            // empty, in the text field.
            if (_fs_ca == null)
            {
                MessageBox.Show(Strings.MSG_FILEREADERR);
            }
            else
            {
                // PublicCertType 1 marks the CA certificate. The client certificate uses 2 and the
                // key uses 3, and the Delete handlers use the same numbers.
                msg = "<SetData802Dot1x>";
                msg += "<PublicCertType>1</PublicCertType>";
                // CertLength is the character count of the text before URL encoding, so it is
                // smaller than the CertData length whenever characters get escaped. For example, a
                // 1200-character file always reports 1200, however long its encoded form is.
                msg += "<CertLength>" + _caDataStr.Length + "</CertLength>";
                // URL encoding turns characters in the file text, such as +, /, = and line breaks,
                // into percent escapes inside the XML element.
                msg += "<CertData>" + HttpUtility.UrlEncode(_caDataStr) + "</CertData>";
                msg += "</SetData802Dot1x>";

                DoRequest();
            }
        }

        /// <summary>
        /// Builds the same body as the CA install, but with type 2 and the client certificate text.
        /// </summary>
        private void ClientCertiInstallBtn_Click(object sender, RoutedEventArgs e)
        {
            if (_fs_clientcerti == null)
            {
                MessageBox.Show(Strings.MSG_FILEREADERR);
            }
            else
            {
                msg = "<SetData802Dot1x>";
                msg += "<PublicCertType>2</PublicCertType>";
                msg += "<CertLength>" + _clientCertiDataStr.Length + "</CertLength>";
                msg += "<CertData>" + HttpUtility.UrlEncode(_clientCertiDataStr) + "</CertData>";
                msg += "</SetData802Dot1x>";

                DoRequest();
            }
        }

        /// <summary>
        /// Builds the same body again, with type 3 and the key text.
        /// </summary>
        private void ClientKeyInstallBtn_Click(object sender, RoutedEventArgs e)
        {
            if (_fs_clientKey == null)
            {
                MessageBox.Show(Strings.MSG_FILEREADERR);
            }
            else
            {
                msg = "<SetData802Dot1x>";
                msg += "<PublicCertType>3</PublicCertType>";
                msg += "<CertLength>" + _ClientKeyDataStr.Length + "</CertLength>";
                msg += "<CertData>" + HttpUtility.UrlEncode(_ClientKeyDataStr) + "</CertData>";
                msg += "</SetData802Dot1x>";

                DoRequest();
            }
        }

        /// <summary>
        /// Removal sends only the type number, so it needs no chosen file and works regardless of
        /// what Browse has done.
        /// </summary>
        private void CADeleteBtn_Click(object sender, RoutedEventArgs e)
        {
            msg = "<RemoveData802Dot1x>";
            msg += "<PublicCertType>1</PublicCertType>";
            msg += "</RemoveData802Dot1x>";

            DoRequest();
        }

        /// <summary>
        /// Asks the device to remove the client certificate, type 2.
        /// </summary>
        private void ClientCertiDeleteBtn_Click(object sender, RoutedEventArgs e)
        {
            msg = "<RemoveData802Dot1x>";
            msg += "<PublicCertType>2</PublicCertType>";
            msg += "</RemoveData802Dot1x>";

            DoRequest();
        }

        /// <summary>
        /// Asks the device to remove the client key, type 3.
        /// </summary>
        private void ClientKeyDeleteBtn_Click(object sender, RoutedEventArgs e)
        {
            msg = "<RemoveData802Dot1x>";
            msg += "<PublicCertType>3</PublicCertType>";
            msg += "</RemoveData802Dot1x>";

            DoRequest();
        }

        /// <summary>
        /// Posts msg to /cgi-bin/stw.cgi on the page's own host and returns at once. The two
        /// callbacks below finish the request.
        /// </summary>
        private void DoRequest()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(_host + "/cgi-bin/stw.cgi"));
            request.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
            request.Method = "POST";
            // Silverlight allows only async HTTP. The request object travels as AsyncState to each
            // callback; the body is taken now, as a later click overwrites msg.
            string postData = msg;
            request.BeginGetRequestStream(result => BeginRequestStreamCallback(result, postData), request);
        }

        /// <summary>
        /// Runs once the request stream is ready. It writes the body as UTF-8 and closes the stream
        /// before asking for the response, so the whole body is sent first. For example, 60 ASCII
        /// characters become 60 bytes, while each non-ASCII character takes two or more bytes.
        /// </summary>
        void BeginRequestStreamCallback(IAsyncResult asyncResult, string postData)
        {
            HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;
            Stream stream = request.EndGetRequestStream(asyncResult);

            byte[] postBuffer = Encoding.UTF8.GetBytes(postData);
            stream.Write(postBuffer, 0, postBuffer.Length);
            stream.Close();

            request.BeginGetResponse(new AsyncCallback(BeginResponseCallback), request);
        }

        /// <summary>
        /// Treats any response that EndGetResponse returns without a WebException as success, and
        /// never reads its body.
        /// </summary>
        void BeginResponseCallback(IAsyncResult asyncResult)
        {
            HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;
            WebResponse response;
            try
            {
                response = request.EndGetResponse(asyncResult);
            }
            catch (WebException ex)
            {
                // Thrown on this pool thread it would end the plug-in; on the UI thread it is
                // reported to the page as an unhandled error.
                Dispatcher.BeginInvoke(() => { throw ex; });
                return;
            }

            Stream stream = response.GetResponseStream();
            stream.Close();
            response.Close();

            // Clearing msg does not affect requests already in flight, since each one captured its
            // body in postData.
            msg = "";
            // On the UI thread, a one-second Thread.Sleep holds that thread before the page's
            // OnSuccessInstall function is called with an empty string argument.
            Dispatcher.BeginInvoke(() =>
            {
                Thread.Sleep(1000);
                HtmlPage.Window.Invoke("OnSuccessInstall", "");
            });
        }
    }
}
