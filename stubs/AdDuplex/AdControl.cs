// Stand-in for AdDuplex's ad control: a plain control that shows no ad.
using System.Windows.Controls;

namespace AdDuplex
{
    public class AdControl : Control
    {
        public string AppId { get; set; }
    }
}
