// Stand-in for Silverlight's elements, controls and brushes: they hold the state that the
// control sets, and draw nothing.
#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
#endregion

namespace System.Windows
{
    public class DependencyObject
    {
        public Dispatcher Dispatcher
        {
            get { return Deployment.Current.Dispatcher; }
        }
    }

    /// <summary>
    /// No thread check is made here, whereas Silverlight throws UnauthorizedAccessException when an
    /// element is touched off the UI thread.
    /// </summary>
    public class UIElement : DependencyObject
    {
        // Grid.Row and Grid.Column, as the XAML set them.
        internal int Row;
        internal int Column;

        public event MouseButtonEventHandler MouseRightButtonDown;

        internal void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            MouseRightButtonDown?.Invoke(this, e);
        }
    }

    public class FrameworkElement : UIElement
    {
        // The name scope of a component's XAML: each x:Name, kept by its root.
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        /// <summary>
        /// Only the component root that LoadComponent filled holds names, so this returns null on a
        /// nested element, whereas Silverlight searches the element's name scope.
        /// </summary>
        public object FindName(string name)
        {
            object element;
            Names.TryGetValue(name, out element);
            return element;
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : RoutedEventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
        public static int GetRow(UIElement element)
        {
            return element.Row;
        }

        public static int GetColumn(UIElement element)
        {
            return element.Column;
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }

        public Brush Foreground { get; set; }
    }

    public class TextBox : Control
    {
        public string Text { get; set; }
    }

    public class Button : ButtonBase
    {
    }

    /// <summary>
    /// The browser's file chooser: it shows the filter on the plug-in's output and reads the
    /// chosen path from its input.
    /// </summary>
    public sealed class OpenFileDialog
    {
        public bool Multiselect { get; set; }

        public string Filter { get; set; }

        public FileInfo File { get; private set; }

        /// <summary>
        /// No user-input check is made here, whereas Silverlight throws a SecurityException unless
        /// the dialog is opened from a user-initiated event.
        /// </summary>
        public bool? ShowDialog()
        {
            Plugin.Out.WriteLine("choose a file (" + Filter + "):");
            string path = Plugin.In.ReadLine();
            if (string.IsNullOrEmpty(path) || !new FileInfo(path).Exists)
                return false;
            File = new FileInfo(path);
            return true;
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }
}

namespace System.Windows.Media
{
    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public readonly record struct Color(byte A, byte R, byte G, byte B)
    {
        public override string ToString()
        {
            return "#" + A.ToString("X2") + R.ToString("X2") + G.ToString("X2") + B.ToString("X2");
        }
    }

    public static class Colors
    {
        public static Color Cyan { get; } = new Color(255, 0, 255, 255);
        public static Color Red { get; } = new Color(255, 255, 0, 0);
    }
}
