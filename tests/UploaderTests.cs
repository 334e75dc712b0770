// Tests of the control's jobs, through App as the plug-in's stand-in starts it and the browser's
// stand-in joins it; the device is a loopback listener of the test's own.
#region Using Directives
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using IEEE8021xUploader;
using Xunit;
#endregion

// The plug-in is one per process, as in a browser's page.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IEEE8021xUploader.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own listener on a fresh
    /// port, and Dispose closes the control it opened before the next test starts another.
    /// </summary>
    public sealed class UploaderTests : IDisposable
    {
        private readonly StringWriter _output = new StringWriter();
        private readonly TextWriter _writer;
        private readonly HttpListener _device = new HttpListener();
        private readonly string _page;

        public UploaderTests()
        {
            // Port 0 makes the system pick a free port; the probe is stopped so that HttpListener
            // can bind that port for the device.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // The same address is the page's address and the device, and the tests expect the
            // control's requests to arrive on _device.
            _page = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _device.Prefixes.Add(_page);
            _device.Start();
            // The dispatcher thread writes the page's calls while a test reads them, so both go
            // through this wrapper, and Output locks the same object.
            _writer = TextWriter.Synchronized(_output);
            Plugin.Out = _writer;
        }

        public void Dispose()
        {
            // This raises Exit on the App that the test opened, on the UI thread, and waits for
            // it.
            Plugin.Close();
            _device.Close();
        }

        [Fact]
        public void StartupShowsTheLabelsInThePageCulture()
        {
            Open("culture=fr-FR");
            Assert.Equal(new[] { "CA Certificate :", "Client Certificate :", "Client Key :" }, new[] { Text("txtblock_cacert"), Text("txtblock_clientcert"), Text("txtblock_keyfile") });
            Assert.Equal(new object[] { "Browse...", "Install", "Delete" }, new[] { Find<Button>("CABrowseBtn").Content, Find<Button>("CAInstallBtn").Content, Find<Button>("CADeleteBtn").Content });
            // CurrentUICulture is read on the UI thread, since App sets the culture there.
            Assert.Equal("fr-FR", UICultureName());

            // A second App runs on the same UI thread, so en-US here shows that an invalid name
            // resets the culture rather than leaving fr-FR in place.
            Open("culture=no culture!");
            Assert.Equal("en-US", UICultureName());
        }

        [Fact]
        public void SetInstalledFromThePageScriptSwitchesTheRow()
        {
            Open();
            // Convert.ChangeType turns "true" into the bool parameter. An installed item leaves
            // only Delete enabled, and a false value enables Browse and Install and disables
            // Delete again.
            Plugin.CallScript("IEEE8021xUploaderControl", "SetInstalled", new[] { "CA", "true" });
            Assert.Equal("Installed", Text("isCAInstalledText"));
            Assert.Equal(Colors.Cyan, ((SolidColorBrush)Find<TextBlock>("isCAInstalledText").Foreground).Color);
            Assert.Equal(new[] { false, false, true }, CAButtonsEnabled());

            Plugin.CallScript("IEEE8021xUploaderControl", "SetInstalled", new[] { "CA", "false" });
            Assert.Equal("Not Installed", Text("isCAInstalledText"));
            Assert.Equal(Colors.Red, ((SolidColorBrush)Find<TextBlock>("isCAInstalledText").Foreground).Color);
            Assert.Equal(new[] { true, true, false }, CAButtonsEnabled());

            // An unknown kind leaves the CA row as the previous call set it.
            Plugin.CallScript("IEEE8021xUploaderControl", "SetInstalled", new[] { "Other", "true" });
            Assert.Equal("Not Installed", Text("isCAInstalledText"));
            Assert.Equal(new[] { true, true, false }, CAButtonsEnabled());
        }

        [Fact]
        public void RightClickIsKeptFromThePlugin()
        {
            Open();
            // True means the control marked the right click handled, so the plug-in's own menu
            // would not open.
            Assert.True(Plugin.RightClick());
        }

        [Fact]
        public async Task InstallSendsTheBrowsedFileAndTellsThePage()
        {
            // The text is 63 chars (28 + 9 + 26 with each newline). The request's CertLength
            // counts these chars before encoding, and encoding turns a space into +, a newline
            // into %0a and + / = into %2b %2f %3d.
            string file = Path.Combine(Path.GetTempPath(), "ca.crt");
            File.WriteAllText(file, "-----BEGIN CERTIFICATE-----\nMII+/A==\n-----END CERTIFICATE-----\n");
            Open();
            // The listener is already waiting when Install sends, and the test awaits the task
            // only after the clicks.
            Task<string> request = NextRequest();
            // The file chooser reads this path as the user's choice.
            Plugin.In = new StringReader(file + "\n");
            Plugin.Click("CABrowseBtn");
            // The text box shows only the file name, not the path.
            Assert.Equal("ca.crt", Find<TextBox>("cacertfilename").Text);
            Plugin.Click("CAInstallBtn");

            Assert.Equal("POST /cgi-bin/stw.cgi <SetData802Dot1x><PublicCertType>1</PublicCertType><CertLength>63</CertLength>"
                + "<CertData>-----BEGIN+CERTIFICATE-----%0aMII%2b%2fA%3d%3d%0a-----END+CERTIFICATE-----%0a</CertData></SetData802Dot1x>", await request.WaitAsync(TimeSpan.FromSeconds(10)));
            // The page is told only after the device's answer arrives, so the test polls for it
            // with WaitFor.
            Assert.DoesNotContain("OnSuccessInstall", Output());
            Assert.True(WaitFor("page: OnSuccessInstall(\"\")"));
        }

        [Fact]
        public async Task DeleteAsksTheDeviceToRemoveTheClientKey()
        {
            Open();
            Task<string> request = NextRequest();
            Plugin.Click("ClientKeyDeleteBtn");
            Assert.Equal("POST /cgi-bin/stw.cgi <RemoveData802Dot1x><PublicCertType>3</PublicCertType></RemoveData802Dot1x>", await request.WaitAsync(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public async Task InstallWithNoFileChosenShowsAnErrorAndSendsNothing()
        {
            Open();
            Task<string> request = NextRequest();
            Plugin.Click("CAInstallBtn");
            Assert.Contains("message box: Error reading file", Output());
            // If no request arrives within 500 ms, the test counts that as nothing sent.
            Assert.NotSame(request, await Task.WhenAny(request, Task.Delay(500)));
        }

        [Fact]
        public async Task AFailedRequestIsReportedToThePage()
        {
            Open();
            // The device answers 500, and the test expects the control to report the error to the
            // page through script, with its own report ending there rather than reaching the
            // plug-in.
            Task<string> request = NextRequest(HttpStatusCode.InternalServerError);
            Plugin.Click("ClientKeyDeleteBtn");
            await request.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.True(WaitFor("page: throw new Error(\"Unhandled Error in Silverlight Application "));
            Assert.Contains("(500)", Output());
            Assert.DoesNotContain("OnSuccessInstall", Output());
            Assert.DoesNotContain("plug-in: unhandled error", Output());
        }

        private void Open(params string[] initParams)
        {
            // Each pair is split only on '=', so "culture=no culture!" keeps its space and its
            // mark in the value.
            Dictionary<string, string> values = initParams.Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);
            // Each call creates a new App, which becomes Application.Current and RootVisual's
            // owner for Find.
            Plugin.Start(new Uri(_page), values, () => new App());
        }

        private T Find<T>(string name)
        {
            return (T)((FrameworkElement)Application.Current.RootVisual).FindName(name);
        }

        private string Text(string name)
        {
            return Find<TextBlock>(name).Text;
        }

        private bool[] CAButtonsEnabled()
        {
            return new[] { Find<Button>("CABrowseBtn").IsEnabled, Find<Button>("CAInstallBtn").IsEnabled, Find<Button>("CADeleteBtn").IsEnabled };
        }

        private static string UICultureName()
        {
            string name = null;
            // Run waits until the action has run on the UI thread, so name is set before it
            // returns.
            Plugin.Run(() => name = CultureInfo.CurrentUICulture.Name);
            return name;
        }

        // Takes the next request on the test's device and answers with the status.
        private async Task<string> NextRequest(HttpStatusCode status = HttpStatusCode.OK)
        {
            HttpListenerContext context = await _device.GetContextAsync();
            // The body is read before the response is closed, and it is returned as "METHOD PATH
            // BODY" for a single string comparison.
            string request = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + new StreamReader(context.Request.InputStream).ReadToEnd();
            context.Response.StatusCode = (int)status;
            context.Response.Close();
            return request;
        }

        // The synchronized writer locks itself while it writes.
        private string Output()
        {
            lock (_writer)
            {
                return _output.ToString();
            }
        }

        private bool WaitFor(string text)
        {
            // This polls up to 100 times, 100 ms apart, so it waits about 10 seconds before giving
            // up.
            for (int i = 0; i < 100 && !Output().Contains(text); i++)
                Thread.Sleep(100);
            return Output().Contains(text);
        }
    }
}
