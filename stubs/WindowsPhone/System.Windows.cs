// Stand-in for the phone's Silverlight runtime: System.Windows, .Input and .Threading, as plain
// objects holding only what the app calls or its XAML sets. No drawing, no layout.
using System.Collections.Concurrent;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
            // The phone theme's resources that the app reads: the default blue accent.
            Color accent = Color.FromArgb(0xFF, 0x1B, 0xA1, 0xE2);
            Resources.Add("PhoneAccentColor", accent);
            Resources.Add("PhoneAccentBrush", new SolidColorBrush(accent));
        }

        public static Application Current { get; private set; }

        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        public UIElement RootVisual { get; set; }

        /// <summary>
        /// Reads the XAML that the build embedded, named as "/Assembly;component/Path.xaml".
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            XamlLoader.Load(component, XamlLoader.Read(Assembly.Load(parts[0]), parts[1]));
        }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class Deployment
    {
        internal Deployment()
        {
        }

        public static Deployment Current { get; internal set; }

        public Dispatcher Dispatcher { get; } = new Dispatcher();

        // What the phone does with a sound and a message box: the phone host sets these.
        internal Action<string> Speaker;
        internal Func<string, string, MessageBoxResult> MessageBoxAnswer;
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return Deployment.Current.MessageBoxAnswer(messageBoxText, caption);
        }
    }

    public enum MessageBoxButton
    {
        OKCancel
    }

    public enum MessageBoxResult
    {
        OK,
        Cancel
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public enum FlowDirection
    {
        LeftToRight
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class UIElement
    {
        internal UIElement Parent;

        public virtual Visibility Visibility { get; set; }

        public event EventHandler<GestureEventArgs> Tap;

        internal void OnTap()
        {
            Tap?.Invoke(this, new GestureEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        // The x:Name of each element that the XAML of this root created, in document order.
        internal readonly OrderedDictionary<string, object> names = new OrderedDictionary<string, object>();

        public FlowDirection FlowDirection { get; set; }

        public object FindName(string name)
        {
            return names.GetValueOrDefault(name);
        }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// The UI thread: actions run later, in order, on its one thread.
    /// </summary>
    public class Dispatcher
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private int pending;

        internal Dispatcher()
        {
            new Thread(Run) { IsBackground = true }.Start();
        }

        internal bool IsIdle => Volatile.Read(ref pending) == 0;

        public void BeginInvoke(Action a)
        {
            Interlocked.Increment(ref pending);
            queue.Add(a);
        }

        private void Run()
        {
            foreach (Action action in queue.GetConsumingEnumerable())
            {
                action();
                Interlocked.Decrement(ref pending);
            }
        }
    }
}
