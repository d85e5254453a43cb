namespace VelriBex.Droid
{
    /// <summary>
    /// The resource ids of the app, as the Android build generates them: one constant per style in
    /// Resources/values/styles.xml (dots become underscores).
    /// </summary>
    public partial class Resource
    {
        public partial class Style
        {
            public const int AppCompatAlertDialogStyle = 0x7f0c0000;
            public const int MainTheme = 0x7f0c0001;
            public const int MainTheme_Base = 0x7f0c0002;
        }
    }
}
