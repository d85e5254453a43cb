namespace VelriBex.Core.Model
{
    /// <summary>
    /// The profile fields as the profile, edit and register pages pass them to each other.
    /// </summary>
    public class ProfileObject
    {
        public string Email { get; set; }

        public string Password { get; set; }

        public string Username { get; set; }

        public string Prename { get; set; }

        public string Surname { get; set; }

        public string Weight { get; set; }

        public string Length { get; set; }

        public string Position { get; set; }

        public string IssGuid { get; set; }

        public string RelGuid { get; set; }
    }
}
