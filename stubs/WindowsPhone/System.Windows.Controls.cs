// Stand-in for the phone's Silverlight runtime: System.Windows.Controls, as plain objects holding
// only what the app calls or its XAML sets. No drawing, no layout.
using System.Collections;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        internal void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = string.Empty;
    }

    public class Image : FrameworkElement
    {
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Slider : Control
    {
        public double Value { get; set; }

        public double Minimum { get; set; }

        public double Maximum { get; set; }

        public double SmallChange { get; set; }

        public double LargeChange { get; set; }
    }

    public class ListBox : Selector
    {
    }

    /// <summary>
    /// The phone's speaker: plays a WAV file from the folder the app is installed in.
    /// </summary>
    public class MediaElement : FrameworkElement
    {
        private readonly Deployment deployment = Deployment.Current;

        public Uri Source { get; set; }

        public bool IsMuted { get; set; }

        public MediaElementState CurrentState { get; private set; } = MediaElementState.Stopped;

        public void Play()
        {
            string folder = Path.GetDirectoryName(Application.Current.GetType().Assembly.Location);
            string path = Path.Combine(folder, Source.OriginalString);
            if (!File.Exists(path))
            {
                // As on the phone, a file that can't be opened fails to play: no sound.
                return;
            }
            byte[] wave = File.ReadAllBytes(path);
            CurrentState = MediaElementState.Playing;
            if (!IsMuted)
            {
                deployment.Speaker(Source.OriginalString);
            }
            // The sound lasts its data bytes over the header's bytes per second.
            int milliseconds = (wave.Length - 44) * 1000 / BitConverter.ToInt32(wave, 28);
            Task.Delay(milliseconds).ContinueWith(t => deployment.Dispatcher.BeginInvoke(() => CurrentState = MediaElementState.Stopped));
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class Selector : Control
    {
        public IEnumerable ItemsSource { get; set; }

        public int SelectedIndex { get; set; } = -1;

        public object SelectedItem => SelectedIndex < 0 ? null : ItemsSource.Cast<object>().ElementAt(SelectedIndex);
    }
}
