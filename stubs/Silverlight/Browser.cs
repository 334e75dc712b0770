// Stand-in for Silverlight's System.Windows.Browser: the page that holds the plug-in. The page's
// script is not run here; what the control asks of it is printed to the plug-in's output.
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Windows.Interop;
#endregion

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        // The objects that the page's script can reach, by their script key.
        internal static readonly Dictionary<string, object> Scriptable = new Dictionary<string, object>();

        public static HtmlDocument Document { get; } = new HtmlDocument();

        public static HtmlWindow Window { get; } = new HtmlWindow();

        public static void RegisterScriptableObject(string scriptKey, object instance)
        {
            Scriptable[scriptKey] = instance;
        }
    }

    public sealed class HtmlDocument
    {
        public Uri DocumentUri
        {
            get { return Plugin.DocumentUri; }
        }
    }

    public sealed class HtmlWindow
    {
        public object Invoke(string name, params object[] args)
        {
            Plugin.Out.WriteLine("page: " + name + "(" + string.Join(", ", args.Select(a => JsonSerializer.Serialize(a))) + ")");
            return null;
        }

        public object Eval(string code)
        {
            Plugin.Out.WriteLine("page: " + code);
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ScriptableTypeAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ScriptableMemberAttribute : Attribute
    {
    }

    public static class HttpUtility
    {
        public static string UrlEncode(string str)
        {
            return System.Web.HttpUtility.UrlEncode(str);
        }
    }
}
