/*
 * Backs a registration form: the string properties hold what the user typed, and the paired
 * boolean flags mark each field as valid or not for the view to bind to. RegisterCommand first
 * runs Validate, which recomputes the flags, and calls APIService.Register only when every checked
 * field passes, showing a loader meanwhile. On success it sends one of two MessagingCenter
 * messages carrying the entered profile, chosen by the afterSkip constructor argument, then
 * navigates back. Any other result shows an alert and hides the loader.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Model;
using VelriBex.Core.Model.Enum;
using VelriBex.Core.Model.Messages;
using Xamarin.Forms;

namespace VelriBex.Core.ViewModels
{
    public class RegisterViewModel : BaseViewModel
    {
        #region Public members
        private string _dorrezoNumber;
        public string DorrezoNumber
        {
            get { return _dorrezoNumber; }
            set { _dorrezoNumber = value; OnPropertyChanged("DorrezoNumber"); }
        }

        private bool _surnameValid;
        public bool SurnameValid
        {
            get { return _surnameValid; }
            set { _surnameValid = value; OnPropertyChanged("SurnameValid"); }
        }

        private bool _prenameValid;
        public bool PrenameValid
        {
            get { return _prenameValid; }
            set { _prenameValid = value; OnPropertyChanged("PrenameValid"); }
        }

        private bool _usernameValid;
        public bool UsernameValid
        {
            get { return _usernameValid; }
            set { _usernameValid = value; OnPropertyChanged("UsernameValid"); }
        }

        private bool _confirmPasswordValid;
        public bool ConfirmPasswordValid
        {
            get { return _confirmPasswordValid; }
            set { _confirmPasswordValid = value; OnPropertyChanged("ConfirmPasswordValid"); }
        }

        private bool _passwordValid;
        public bool PasswordValid
        {
            get { return _passwordValid; }
            set { _passwordValid = value; OnPropertyChanged("PasswordValid"); }
        }

        private bool _emailValid;
        public bool EmailValid
        {
            get { return _emailValid; }
            set { _emailValid = value; OnPropertyChanged("EmailValid"); }
        }

        private string _confirmPasswordText;
        public string ConfirmPasswordText
        {
            get { return _confirmPasswordText; }
            set { _confirmPasswordText = value; OnPropertyChanged("ConfirmPasswordText"); }
        }

        private string _emailText;
        public string EmailText
        {
            get { return _emailText; }
            set { _emailText = value; OnPropertyChanged("EmailText"); }
        }

        private string _passwordText;
        public string PasswordText
        {
            get { return _passwordText; }
            set { _passwordText = value; OnPropertyChanged("PasswordText"); }
        }

        private string _usernameText;
        public string UsernameText
        {
            get { return _usernameText; }
            set { _usernameText = value; OnPropertyChanged("UsernameText"); }
        }

        private string _prenameText;
        public string PrenameText
        {
            get { return _prenameText; }
            set { _prenameText = value; OnPropertyChanged("PrenameText"); }
        }

        private string _surnameText;
        public string SurnameText
        {
            get { return _surnameText; }
            set { _surnameText = value; OnPropertyChanged("SurnameText"); }
        }

        /// <summary>
        /// Fixed at construction; it selects which message RegisterCommand sends after a successful
        /// registration.
        /// </summary>
        private bool _afterSkip;
        #endregion

        #region Constructor
        public RegisterViewModel(bool afterSkip)
        {
            // All flags start true, so a fresh form shows no field as invalid until Validate runs.
            // Validate never reassigns UsernameValid, so that flag stays true.
            PrenameValid = true;
            SurnameValid = true;
            UsernameValid = true;
            ConfirmPasswordValid = true;
            PasswordValid = true;
            EmailValid = true;
            _afterSkip = afterSkip;
        }
        #endregion

        #region Command
        public ICommand RegisterCommand
        {
            get
            {
                // A new command object is built on every read of the property. The profile is
                // filled from the fields before validation, so the message later carries the
                // values as they were when the command ran.
                return new CustomCommand(async () =>
                {
                    ProfileObject newProfile = new ProfileObject
                    {
                        Email = this.EmailText,
                        Password = this.PasswordText,
                        Username = this.UsernameText,
                        Prename = this.PrenameText,
                        Surname = this.SurnameText,
                        RelGuid = this.DorrezoNumber
                    };
                    if (Validate())
                    {
                        // The loader is shown before the API call is awaited. The success branch
                        // and the failure branch each hide it again.
                        Dialog.DisplayLoader("Registreren...", true);
                        ApiErrorMessageType response = await APIService.Register(EmailText, EmailText, PasswordText, SurnameText, PrenameText, DorrezoNumber);

                        // Only an OK result counts as success. Every other value of the enum falls
                        // into the alert branch below.
                        if (response == ApiErrorMessageType.OK)
                        {
                            if (_afterSkip)
                            {
                                Dialog.DisplayLoader("Registreren...", false);
                                // MessagingCenter delivers this only to subscribers registered for
                                // both this message type and this exact string key.
                                MessagingCenter.Send(new RegisterAfterSkipMessage
                                {
                                    Profile = newProfile
                                }, "Register after skip");
                            }
                            else
                            {
                                Dialog.DisplayLoader("Registreren...", false);
                                MessagingCenter.Send(new RegisterMessage
                                {
                                    Profile = newProfile
                                }, "Register");
                            }
                            // Navigation back runs only after a successful registration, once the
                            // message has been sent.
                            await Navigation.GoBack();
                        }
                        else
                        {
                            // ERROR and any value not listed here show the same generic text.
                            // WRONGINPUT and ACCOUNTALREADYEXISTS get their own messages.
                            switch (response)
                            {
                                case ApiErrorMessageType.WRONGINPUT:
                                    Dialog.DisplayAlert("Fout bij het registreren!", "Vul alle velden juist in!");
                                    break;
                                case ApiErrorMessageType.ERROR:
                                    Dialog.DisplayAlert("Fout bij het registreren!", "Er liep iets mis bij het registreren!");
                                    break;
                                case ApiErrorMessageType.ACCOUNTALREADYEXISTS:
                                    Dialog.DisplayAlert("Fout bij het registreren!", "Deze account bestaat al!");
                                    break;
                                default:
                                    Dialog.DisplayAlert("Fout bij het registreren!", "Er liep iets mis bij het registreren!");
                                    break;
                            }
                            // The loader is hidden after the alert is requested, on every failure
                            // path.
                            Dialog.DisplayLoader("Registreren...", false);
                        }
                    }
                    else
                    {
                        // No API call is made here. The flags Validate just set tell the view
                        // which fields to mark.
                        Dialog.DisplayAlert("Fout bij het registreren!", "Niet alle velden zijn (juist) ingevuld!");
                    }
                });
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    await Navigation.GoBack();
                });
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Each flag is assigned before they are combined, so every field's flag updates even when
        /// an earlier field fails. For example, an empty email together with a mismatched
        /// confirmation sets both EmailValid and ConfirmPasswordValid to false. The result is true
        /// only when all five checked flags are true.
        /// </summary>
        private bool Validate()
        {
            EmailValid = IsValidEmail(EmailText) && IsValid(EmailText);
            PasswordValid = IsValid(PasswordText);
            // The confirmation must match the password exactly, letter case included.
            ConfirmPasswordValid = IsValidPassword(ConfirmPasswordText, PasswordText) && IsValid(ConfirmPasswordText);
            PrenameValid = IsValid(PrenameText);
            SurnameValid = IsValid(SurnameText);

            if (EmailValid && PasswordValid && ConfirmPasswordValid && PrenameValid && SurnameValid)
                return true;
            else
                return false;
        }

        /// <summary>
        /// String.Equals here is an ordinal comparison, so "abc" against "abc " or "ABC" fails. A
        /// null or empty value on either side also fails, even when both sides are empty.
        /// </summary>
        private bool IsValidPassword(string confirmation, string password)
        {
            if (!string.IsNullOrEmpty(confirmation) && !string.IsNullOrEmpty(password) && confirmation.Equals(password))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Only null and the empty string fail. A value made only of spaces passes.
        /// </summary>
        private bool IsValid(string input)
        {
            if (!string.IsNullOrEmpty(input))
                return true;
            else
                return false;
        }


        private bool IsValidEmail(string input)
        {
            string strRegex = @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$";

            if (!string.IsNullOrEmpty(input) && Regex.Match(input, strRegex).Success)
                return true;
            else
                return false;

        }
        #endregion
    }
}
