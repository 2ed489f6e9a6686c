// Stand-in for the Microsoft Advertising SDK's ad control. No ad server can be had here, so each
// time the app shows the control it asks for an ad, and the request fails.
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Advertising.Mobile.UI
{
    public class AdControl : Control
    {
        public string ApplicationId { get; set; }

        public string AdUnitId { get; set; }

        public event EventHandler<AdErrorEventArgs> ErrorOccurred;

        // With no ad server, no ad is ever refreshed.
        public event EventHandler AdRefreshed
        {
            add
            {
            }
            remove
            {
            }
        }

        public override Visibility Visibility
        {
            get
            {
                return base.Visibility;
            }
            set
            {
                base.Visibility = value;
                if (value == Visibility.Visible)
                {
                    // The failed request is reported from a background thread, as the real control does.
                    Task.Run(() => ErrorOccurred?.Invoke(this, new AdErrorEventArgs()));
                }
            }
        }
    }
}

namespace Microsoft.Advertising
{
    public class AdErrorEventArgs : EventArgs
    {
    }
}
