// Stand-in for the phone's Silverlight runtime: System.Windows.Media and .Shapes, as plain objects
// holding only what the app calls or its XAML sets. No drawing.
using System.Windows.Media;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public override string ToString()
        {
            return $"#{A:X2}{R:X2}{G:X2}{B:X2}";
        }
    }

    public static class Colors
    {
        public static Color Red => Color.FromArgb(0xFF, 0xFF, 0x00, 0x00);

        public static Color Orange => Color.FromArgb(0xFF, 0xFF, 0xA5, 0x00);
    }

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

    public enum MediaElementState
    {
        Playing,
        Stopped
    }
}

namespace System.Windows.Media.Animation
{
    // Imported by the app, not called.
    public class Storyboard
    {
    }
}

namespace System.Windows.Media.Effects
{
    // Imported by the app, not called.
    public class Effect
    {
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}
