// Stand-in for Android.Text and Android.Text.Method (Mono.Android): input types and the digits key
// listener, which keeps the characters it accepts.
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        TextVariationEmailAddress = 32
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener
    {
    }

    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        private DigitsKeyListener(string accepted)
        {
            Accepted = accepted;
        }

        public string Accepted { get; }

        public static DigitsKeyListener GetInstance(string accepted)
        {
            return new DigitsKeyListener(accepted);
        }
    }
}
