// Stand-in for the device's web server: it takes the control's 802.1X requests on
// /cgi-bin/stw.cgi, keeps the installed items in memory and prints what it does.
#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
#endregion

namespace Device
{
    public static class Program
    {
        private static readonly string[] ItemNames = { "", "CA certificate", "client certificate", "client key" };

        private static readonly Dictionary<int, string> Items = new Dictionary<int, string>();

        // Usage: Device PORT; it listens on 127.0.0.1 alone.
        public static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("device: listening on http://127.0.0.1:" + args[0] + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                context.Response.StatusCode = context.Request.Url.AbsolutePath == "/cgi-bin/stw.cgi" ? Handle(body) : 404;
                context.Response.Close();
            }
        }

        private static int Handle(string body)
        {
            Match set = Regex.Match(body, "^<SetData802Dot1x><PublicCertType>([123])</PublicCertType><CertLength>([0-9]+)</CertLength><CertData>(.*)</CertData></SetData802Dot1x>$", RegexOptions.Singleline);
            Match remove = Regex.Match(body, "^<RemoveData802Dot1x><PublicCertType>([123])</PublicCertType></RemoveData802Dot1x>$");
            if (set.Success)
            {
                int type = int.Parse(set.Groups[1].Value);
                string data = HttpUtility.UrlDecode(set.Groups[3].Value);
                if (data.Length.ToString() != set.Groups[2].Value)
                {
                    Console.WriteLine("device: " + ItemNames[type] + " refused (400): CertLength " + set.Groups[2].Value + ", but " + data.Length + " chars");
                    return 400;
                }
                Items[type] = data;
                Console.WriteLine("device: stored " + ItemNames[type] + ", " + data.Length + " chars: " + new StringReader(data).ReadLine());
                return 200;
            }
            if (remove.Success)
            {
                int type = int.Parse(remove.Groups[1].Value);
                Items.Remove(type);
                Console.WriteLine("device: removed " + ItemNames[type]);
                return 200;
            }
            Console.WriteLine("device: unknown request (400): " + body);
            return 400;
        }
    }
}
