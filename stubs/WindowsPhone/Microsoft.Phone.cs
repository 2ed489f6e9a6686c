// Stand-in for the phone's runtime: Microsoft.Phone's pages, frame and application bar, as plain
// objects holding only what the app calls or its XAML sets. No drawing, no layout.
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public ApplicationBar ApplicationBar { get; set; }

        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<object> backStack = new Stack<object>();

        /// <summary>
        /// Opens the page whose XAML has that path: the type that its x:Class names.
        /// </summary>
        public void Navigate(Uri source)
        {
            Assembly assembly = Application.Current.GetType().Assembly;
            string page = XamlLoader.Read(assembly, source.OriginalString.TrimStart('/')).Attribute(XamlLoader.Xaml + "Class").Value;
            if (Content != null)
            {
                backStack.Push(Content);
            }
            Content = Activator.CreateInstance(assembly.GetType(page, true));
        }

        /// <summary>
        /// The Back key: unless the page cancels it, the frame goes back. False when no page is
        /// behind, and so the app closes.
        /// </summary>
        internal bool BackKeyPress()
        {
            CancelEventArgs e = new CancelEventArgs();
            ((PhoneApplicationPage)Content).OnBackKeyPress(e);
            if (e.Cancel)
            {
                return true;
            }
            if (backStack.Count == 0)
            {
                return false;
            }
            Content = backStack.Pop();
            return true;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public List<ApplicationBarIconButton> Buttons { get; } = new List<ApplicationBarIconButton>();
    }

    public class ApplicationBarIconButton
    {
        public Uri IconUri { get; set; }

        public string Text { get; set; }

        public event EventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
