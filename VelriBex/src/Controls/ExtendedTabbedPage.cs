/*
 * A TabbedPage subclass with no members or behavior of its own.
 */
using Xamarin.Forms;

namespace VelriBex.Controls
{
    public class ExtendedTabbedPage : TabbedPage
    {
        public ExtendedTabbedPage()
        {
        }
    }
}
