// Stand-in for the web browser that shows the device's page: it opens the control through the
// plug-in's stand-in, prints the page as text, and takes typed commands for the user's mouse and
// the page's script.
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using IEEE8021xUploader;
#endregion

namespace Browser
{
    public static class Program
    {
        // Usage: Browser PAGE-ADDRESS [name=value ...], the page's init params.
        public static void Main(string[] args)
        {
            // Init params come from the command line here, while in a real page Silverlight reads
            // them from the object element's initParams value as comma-separated name=value pairs.
            Dictionary<string, string> initParams = args.Skip(1).Select(a => a.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
            Plugin.Start(new Uri(args[0]), initParams, () => new App());
            PrintPage();

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                try
                {
                    if (words[0] == "click" && words.Length == 2)
                        Plugin.Click(words[1]);
                    else if (words[0] == "rightclick")
                        Console.WriteLine(Plugin.RightClick() ? "plug-in: right click handled by the control" : "plug-in: configuration menu opens");
                    else if (words[0].Contains('.'))
                        CallScript(words);
                    else
                        Console.WriteLine("commands: click NAME, rightclick, KEY.MEMBER word ..., quit");
                }
                catch (ArgumentException ex)
                {
                    Console.WriteLine("error: " + ex.Message);
                }
                PrintPage();
            }
            Plugin.Close();
        }

        private static void CallScript(string[] words)
        {
            string[] name = words[0].Split('.', 2);
            try
            {
                Plugin.CallScript(name[0], name[1], words.Skip(1).ToArray());
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException)
            {
                Console.WriteLine("page: script error: " + ex.Message);
            }
        }

        // One line per grid row, its controls in column order.
        private static void PrintPage()
        {
            Plugin.Run(() =>
            {
                Grid grid = (Grid)((UserControl)Application.Current.RootVisual).Content;
                foreach (IGrouping<int, UIElement> row in grid.Children.GroupBy(Grid.GetRow).OrderBy(r => r.Key))
                    Console.WriteLine("| " + string.Join(" ", row.OrderBy(Grid.GetColumn).Select(Show)));
            });
        }

        private static string Show(UIElement element)
        {
            TextBlock block = element as TextBlock;
            if (block != null)
                return block.Text + (block.Foreground is SolidColorBrush brush ? " (" + brush.Color + ")" : "");
            TextBox box = element as TextBox;
            if (box != null)
                return "[" + box.Text + "]";
            Button button = (Button)element;
            return "<" + button.Content + ">" + (button.IsEnabled ? "" : " (disabled)");
        }
    }
}
