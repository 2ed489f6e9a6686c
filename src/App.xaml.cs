using System.Windows;
using Microsoft.Phone.Controls;

namespace Timelapse
{
    public partial class App : Application
    {
        #region Data Member Declaration

        /// <summary>
        /// The frame that holds the app's pages. The phone navigates it to the manifest's start page.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        #endregion Data Member Declaration

        #region Constructor
        // Constructor
        public App()
        {
            InitializeComponent();

            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }
        #endregion Constructor
    }
}
