using System.Windows;
using Microsoft.Phone.Controls;

namespace Timelapse
{
    public partial class App : Application
    {
        #region Constructor
        // Constructor
        public App()
        {
            InitializeComponent();

            // The frame that holds the app's pages. The phone navigates it to the manifest's start page.
            RootVisual = new PhoneApplicationFrame();
        }
        #endregion Constructor
    }
}
