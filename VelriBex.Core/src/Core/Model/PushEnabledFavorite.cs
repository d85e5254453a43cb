using System.Windows.Input;

namespace VelriBex.Core.Model
{
    /// <summary>
    /// A favourite with its push switch on the settings page.
    /// </summary>
    public class PushEnabledFavorite
    {
        public Favorite Favorite { get; set; }

        public bool IsPushEnabled { get; set; }

        public ICommand EnablePushCommand { get; set; }
    }
}
