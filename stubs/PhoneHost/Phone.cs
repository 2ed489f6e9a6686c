// Stand-in for the phone itself: starts the app on its UI thread, takes the user's taps and Back
// key as typed lines, and prints what the screen shows.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace PhoneHost
{
    public class Phone
    {
        private readonly TextWriter screen;
        private readonly Deployment deployment = new Deployment();
        private readonly SemaphoreSlim answered = new SemaphoreSlim(0);
        private volatile bool asking;
        private MessageBoxResult answer;
        private PhoneApplicationFrame frame;
        private bool closed;

        public Phone(TextWriter screen)
        {
            this.screen = TextWriter.Synchronized(screen);
            deployment.Speaker = file => this.screen.WriteLine("sound: " + file);
            deployment.MessageBoxAnswer = (text, caption) =>
            {
                this.screen.WriteLine("message: " + caption + ": " + text);
                asking = true;
                answered.Wait();
                return answer;
            };
        }

        private PhoneApplicationPage Page => (PhoneApplicationPage)frame.Content;

        /// <summary>
        /// Starts Timelapse.App and opens the start page that the app's manifest names.
        /// </summary>
        public void Start()
        {
            Deployment.Current = deployment;
            Run(() =>
            {
                new Timelapse.App();
                frame = (PhoneApplicationFrame)Application.Current.RootVisual;
                string folder = Path.GetDirectoryName(typeof(Timelapse.App).Assembly.Location);
                XElement task = XDocument.Load(Path.Combine(folder, "Properties", "WMAppManifest.xml")).Descendants("DefaultTask").Single();
                frame.Navigate(new Uri("/" + task.Attribute("NavigationPage").Value, UriKind.Relative));
            });
        }

        /// <summary>
        /// Takes one typed line. False once the app has closed.
        /// </summary>
        public bool Type(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1] : string.Empty;
            if (asking)
            {
                answer = words[0] == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
                asking = false;
                answered.Release();
                return Run(() => { });
            }
            switch (words[0])
            {
                case "tap":
                    return Run(() => Tap(rest));
                case "pick":
                    string[] pick = rest.Split(' ', 2);
                    return Run(() => Pick(pick[0], pick.Length > 1 ? pick[1] : string.Empty));
                case "appbar":
                    return Run(() => Page.ApplicationBar?.Buttons.FirstOrDefault(b => b.Text == rest)?.OnClick());
                case "back":
                    return Run(() => closed = !frame.BackKeyPress());
                case "wait":
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture)));
                    return Run(() => { });
                default:
                    return Run(() => { });
            }
        }

        // Runs the action on the UI thread, then prints the screen once that thread has nothing
        // left to run, or the message box that it opened.
        private bool Run(Action action)
        {
            deployment.Dispatcher.BeginInvoke(action);
            WaitIdle();
            if (closed)
            {
                screen.WriteLine("exit");
                return false;
            }
            if (!asking)
            {
                deployment.Dispatcher.BeginInvoke(Print);
                WaitIdle();
            }
            return true;
        }

        private void WaitIdle()
        {
            while (!deployment.Dispatcher.IsIdle && !asking)
            {
                Thread.Sleep(10);
            }
        }

        private void Tap(string name)
        {
            // Unlike the phone, which hit-tests the point under the finger and bubbles Tap up
            // through the parents, a tap here goes by x:Name and raises only that element's own
            // Tap, plus Click when it is a Button; an unknown or hidden name does nothing.
            if (Page.FindName(name) is UIElement element && Shown(element))
            {
                (element as Button)?.OnClick();
                element.OnTap();
            }
        }

        private void Pick(string list, string item)
        {
            if (Page.FindName(list) is ListBox box && Shown(box))
            {
                // Items are matched by their ToString text, the first match winning; a text not in
                // the list picks nothing, where the phone would select whatever item lies under
                // the finger.
                int index = box.ItemsSource.Cast<object>().Select(o => o.ToString()).ToList().IndexOf(item);
                if (index >= 0)
                {
                    box.SelectedIndex = index;
                    box.OnTap();
                }
            }
        }

        private static bool Shown(UIElement element)
        {
            for (UIElement e = element; e != null; e = e.Parent)
            {
                if (e.Visibility != Visibility.Visible)
                {
                    return false;
                }
            }
            return true;
        }

        private void Print()
        {
            screen.WriteLine("== " + Page.GetType().Name);
            foreach (KeyValuePair<string, object> named in Page.names)
            {
                if (Shown((UIElement)named.Value))
                {
                    screen.WriteLine(named.Key + ": " + Show(named.Value));
                }
            }
        }

        private static string Show(object element)
        {
            switch (element)
            {
                case TextBlock text:
                    return text.Text;
                case ContentControl content:
                    return content.Content?.ToString();
                case Slider slider:
                    return slider.Value.ToString(CultureInfo.InvariantCulture);
                case Rectangle rectangle:
                    return ((SolidColorBrush)rectangle.Fill).Color.ToString();
                case ListBox list:
                    return string.Join(" | ", list.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>());
                default:
                    return element.GetType().Name;
            }
        }
    }
}
