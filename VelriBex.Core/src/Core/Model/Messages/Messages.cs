using VelriBex.Model;

namespace VelriBex.Core.Model.Messages
{
    /// <summary>
    /// MessagingCenter message: show the blog of this category.
    /// </summary>
    public class RefreshBlogMessage
    {
        public GenericListClass Item { get; set; }
    }

    /// <summary>
    /// MessagingCenter message: a result was entered for this game.
    /// </summary>
    public class ResultEnteredMessage
    {
        public Game EditedGame { get; set; }
    }

    /// <summary>
    /// MessagingCenter message: a push notification about a game was opened.
    /// </summary>
    public class OnPushOpenedMessage
    {
        public bool IsActive { get; set; }

        public string Message { get; set; }

        public string ID { get; set; }
    }

    /// <summary>
    /// MessagingCenter message: the calendar is being refreshed.
    /// </summary>
    public class IsRefreshingCalendarMessage
    {
    }

    /// <summary>
    /// MessagingCenter message: the profile was edited.
    /// </summary>
    public class UpdateProfileMessage
    {
        public ProfileObject Profile { get; set; }
    }

    /// <summary>
    /// MessagingCenter message: a guest registered from the profile or settings page.
    /// </summary>
    public class RegisterAfterSkipMessage
    {
        public ProfileObject Profile { get; set; }
    }

    /// <summary>
    /// MessagingCenter message: a user registered from the login page.
    /// </summary>
    public class RegisterMessage
    {
        public ProfileObject Profile { get; set; }
    }
}
