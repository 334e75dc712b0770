// Stand-in for Silverlight's System.Windows application model: the application and its events,
// the XAML loader, the deployment's dispatcher and the message box.
#region Using Directives
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml.Linq;
#endregion

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public UIElement RootVisual { get; set; }

        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
        }

        internal void OnStartup(StartupEventArgs e)
        {
            Startup?.Invoke(this, e);
        }

        internal void OnExit()
        {
            Exit?.Invoke(this, EventArgs.Empty);
        }

        internal static void OnUnhandledException(Exception ex)
        {
            ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs(ex);
            Current?.UnhandledException?.Invoke(Current, args);
            // What no handler took goes on to the plug-in, which reports it.
            if (!args.Handled)
                Plugin.Out.WriteLine("plug-in: unhandled error: " + ex.Message);
        }

        /// <summary>
        /// Builds the component's tree from its XAML, "/Assembly;component/File.xaml", which the
        /// component's assembly holds as a resource.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString.Split(";component/")[1];
            XElement root;
            using (Stream stream = component.GetType().Assembly.GetManifestResourceStream(path))
            {
                root = XElement.Load(stream);
            }
            foreach (XElement child in ObjectElements(root))
                ((UserControl)component).Content = Build(child, component, (FrameworkElement)component);
        }

        // Property elements such as Grid.RowDefinitions are layout, which nothing here draws.
        private static IEnumerable<XElement> ObjectElements(XElement element)
        {
            return element.Elements().Where(e => !e.Name.LocalName.Contains('.'));
        }

        /// <summary>
        /// Only names, grid cells, event handlers, and string or bool attributes are applied here,
        /// whereas Silverlight's XAML parser also converts values such as brushes, margins and
        /// sizes.
        /// </summary>
        private static UIElement Build(XElement xaml, object component, FrameworkElement scope)
        {
            Type type = typeof(Application).Assembly.GetType("System.Windows.Controls." + xaml.Name.LocalName, true);
            UIElement element = (UIElement)Activator.CreateInstance(type);
            foreach (XAttribute attribute in xaml.Attributes())
            {
                string name = attribute.Name.LocalName;
                EventInfo handler = type.GetEvent(name);
                PropertyInfo property = type.GetProperty(name);
                if (name == "Name")
                    scope.Names[attribute.Value] = element;
                else if (name == "Grid.Row")
                    element.Row = int.Parse(attribute.Value, CultureInfo.InvariantCulture);
                else if (name == "Grid.Column")
                    element.Column = int.Parse(attribute.Value, CultureInfo.InvariantCulture);
                else if (handler != null)
                    handler.AddEventHandler(element, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
                else if (property != null && property.CanWrite && (property.PropertyType == typeof(string) || property.PropertyType == typeof(bool)))
                    property.SetValue(element, Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture));
                // Anything else (margins, sizes, alignment, background) is layout.
            }
            foreach (XElement child in ObjectElements(xaml))
                ((Panel)element).Children.Add(Build(child, component, scope));
            return element;
        }
    }

    public class StartupEventArgs : EventArgs
    {
        public StartupEventArgs(IDictionary<string, string> initParams)
        {
            InitParams = initParams;
        }

        public IDictionary<string, string> InitParams { get; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex)
        {
            ExceptionObject = ex;
        }

        public Exception ExceptionObject { get; }

        public bool Handled { get; set; }
    }

    public sealed class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public static class MessageBox
    {
        /// <summary>
        /// This returns nothing and does not wait for the user, whereas Silverlight's
        /// MessageBox.Show shows a modal box and returns a MessageBoxResult.
        /// </summary>
        public static void Show(string messageBoxText)
        {
            Plugin.Out.WriteLine("message box: " + messageBoxText);
        }
    }
}
