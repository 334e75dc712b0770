// Stand-in for Silverlight's browser plug-in: it runs one UI thread, starts and closes an
// application, and takes the user's mouse and the page's script. It draws nothing.
#region Using Directives
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Browser;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
#endregion

namespace System.Windows.Interop
{
    public sealed class SilverlightHost
    {
        public IDictionary<string, string> InitParams { get; internal set; }
    }

    public static class Plugin
    {
        // The plug-in's input (the file chooser's answers) and output (the page's calls, message
        // boxes and errors).
        public static TextReader In = Console.In;
        public static TextWriter Out = Console.Out;

        public static Uri DocumentUri { get; private set; }

        public static void Start(Uri documentUri, IDictionary<string, string> initParams, Func<Application> create)
        {
            DocumentUri = documentUri;
            Run(() =>
            {
                Application application = create();
                application.Host.InitParams = initParams;
                application.OnStartup(new StartupEventArgs(initParams));
            });
        }

        public static void Close()
        {
            Run(() => Application.Current.OnExit());
        }

        /// <summary>
        /// Runs the action on the UI thread and waits until it and whatever error report it
        /// raised are done.
        /// </summary>
        public static void Run(Action action)
        {
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Deployment.Current.Dispatcher.BeginInvoke(action);
                Deployment.Current.Dispatcher.BeginInvoke(done.Set);
                done.Wait();
            }
        }

        /// <summary>
        /// Clicks the named button of the page's content. A disabled button takes no click.
        /// </summary>
        public static void Click(string name)
        {
            ButtonBase button = ((FrameworkElement)Application.Current.RootVisual).FindName(name) as ButtonBase;
            if (button == null)
                throw new ArgumentException("no button " + name);
            Run(() =>
            {
                if (button.IsEnabled)
                    button.OnClick();
            });
        }

        /// <summary>
        /// Right-clicks the page's content; false where no handler took it, so that the plug-in
        /// would open its own menu.
        /// </summary>
        public static bool RightClick()
        {
            MouseButtonEventArgs args = new MouseButtonEventArgs();
            Run(() => Application.Current.RootVisual.OnMouseRightButtonDown(args));
            return args.Handled;
        }

        /// <summary>
        /// Does what the page's script does with KEY.MEMBER(words): each word is converted to its
        /// parameter's type, and the call runs on the UI thread.
        /// </summary>
        public static void CallScript(string key, string member, string[] words)
        {
            object target;
            if (!HtmlPage.Scriptable.TryGetValue(key, out target))
                throw new ArgumentException(key + " is not defined");
            MethodInfo method = target.GetType().GetMethod(member);
            if (method == null || method.GetCustomAttribute<ScriptableMemberAttribute>() == null)
                throw new ArgumentException(key + "." + member + " is not a function");
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length != words.Length)
                throw new ArgumentException(key + "." + member + " takes " + parameters.Length + " arguments");
            object[] arguments = parameters.Select((p, i) => Convert.ChangeType(words[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            Run(() => method.Invoke(target, arguments));
        }
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// The one UI thread: work queued from any thread runs there in order. What escapes it is
    /// raised as the application's UnhandledException.
    /// </summary>
    public sealed class Dispatcher
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        internal Dispatcher()
        {
            Thread thread = new Thread(this.Loop);
            thread.IsBackground = true;
            thread.Start();
        }

        public void BeginInvoke(Action action)
        {
            _queue.Add(action);
        }

        private void Loop()
        {
            foreach (Action action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Application.OnUnhandledException(ex);
                }
            }
        }
    }
}
