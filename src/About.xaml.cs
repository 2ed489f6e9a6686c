/*
 * Creates the About page; InitializeComponent supplies its content and it adds no behavior.
 */
using Microsoft.Phone.Controls;

namespace Timelapse
{
    public partial class About : PhoneApplicationPage
    {
        #region Constructor
        // Constructor
        public About()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
