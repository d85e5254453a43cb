using System;
using System.Text.RegularExpressions;
using System.Windows.Input;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Model;
using VelriBex.Core.Model.API;
using VelriBex.Core.Model.Messages;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VelriBex.Core.ViewModels
{
    /// <summary>
    /// Edit profile view model.
    /// </summary>
    public class EditProfileViewModel : BaseViewModel
    {
        #region Fields

        private bool _weightValid;
        private bool _surnameValid;
        private bool _prenameValid;
        private bool _usernameValid;
        private bool _emailValid;
        private string _lengthText;
        private string _positionText;
        private string _weightText;
        private string _emailText;
        private string _prenameText;
        private string _surnameText;
        private readonly ProfileObject _profile;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the weight is valid.
        /// </summary>
        /// <value><c>true</c> if weight valid; otherwise, <c>false</c>.</value>
        public bool WeightValid {
            get { return _weightValid; }
            set {
                _weightValid = value;
                OnPropertyChanged("WeightValid");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the surname is valid.
        /// </summary>
        /// <value><c>true</c> if surname valid; otherwise, <c>false</c>.</value>
        public bool SurnameValid {
            get { return _surnameValid; }
            set {
                _surnameValid = value;
                OnPropertyChanged("SurnameValid");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the prename is valid.
        /// </summary>
        /// <value><c>true</c> if prename valid; otherwise, <c>false</c>.</value>
        public bool PrenameValid {
            get { return _prenameValid; }
            set {
                _prenameValid = value;
                OnPropertyChanged("PrenameValid");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the username is valid.
        /// </summary>
        /// <value><c>true</c> if username valid; otherwise, <c>false</c>.</value>
        public bool UsernameValid {
            get { return _usernameValid; }
            set {
                _usernameValid = value;
                OnPropertyChanged("UsernameValid");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the email is valid.
        /// </summary>
        /// <value><c>true</c> if email valid; otherwise, <c>false</c>.</value>
        public bool EmailValid {
            get { return _emailValid; }
            set {
                _emailValid = value;
                OnPropertyChanged("EmailValid");
            }
        }

        public string LengthText {
            get { return _lengthText; }
            set {
                _lengthText = value;
                OnPropertyChanged("LengthText");
            }
        }

        public string PositionText {
            get { return _positionText; }
            set {
                _positionText = value;
                OnPropertyChanged("PositionText");
            }
        }

        public string WeightText {
            get { return _weightText; }
            set {
                _weightText = value;
                OnPropertyChanged("WeightText");
            }
        }

        public string EmailText {
            get { return _emailText; }
            set {
                _emailText = value;
                OnPropertyChanged("EmailText");
            }
        }

        public string PrenameText {
            get { return _prenameText; }
            set {
                _prenameText = value;
                OnPropertyChanged("PrenameText");
            }
        }

        public string SurnameText {
            get { return _surnameText; }
            set {
                _surnameText = value;
                OnPropertyChanged("SurnameText");
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Takes an existing profile; all six text fields must be non-null, because ToUpper is
        /// called on each one.
        /// </summary>
        public EditProfileViewModel(ProfileObject profile)
        {
            _profile = profile;

            // Fields that hold the "no information found" placeholder are cleared to null, so the
            // editor starts empty for them instead of showing that text.
            EmailText = profile.Email.ToUpper().Equals("GEEN INFORMATIE GEVONDEN.") ? null : profile.Email;
            WeightText = profile.Weight.ToUpper().Equals("GEEN INFORMATIE GEVONDEN.") ? null : profile.Weight;
            PositionText = profile.Position.ToUpper().Equals("GEEN INFORMATIE GEVONDEN.") ? null : profile.Position;
            LengthText = profile.Length.ToUpper().Equals("GEEN INFORMATIE GEVONDEN.") ? null : profile.Length;
            PrenameText = profile.Prename.ToUpper().Equals("GEEN INFORMATIE GEVONDEN.") ? null : profile.Prename;
            SurnameText = profile.Surname.ToUpper().Equals("GEEN INFORMATIE GEVONDEN.") ? null : profile.Surname;

            // Every flag starts true, so no field shows as invalid until the first save runs
            // Validate.
            EmailValid = 
                UsernameValid = 
                    PrenameValid = 
                        SurnameValid = 
                            WeightValid = 
                                true;
        }

        #endregion

        #region Commands

        /// <summary>
        /// The close popup command.
        /// </summary>
        /// <value>The close popup command.</value>
        public ICommand CloseCommand {
            get {
                return new CustomCommand(async () => {
                    await Navigation.GoBack();
                });
            }
        }

        /// <summary>
        /// The save profile command.
        /// </summary>
        /// <value>The save profile command.</value>
        public ICommand SaveCommand {
            get {
                return new CustomCommand(async () => {
                    // This copy is built before validation and sent in the update message after a
                    // successful save; the password comes from secure storage, and is empty
                    // when none is stored.
                    var newProfile = new ProfileObject
                    {
                        Email = EmailText,
                        Password = await SecureStorage.GetAsync("PASSWORD_KEY") ?? "",
                        Prename = PrenameText,
                        Surname = SurnameText,
                        Weight = WeightText,
                        Length = LengthText,
                        Position = PositionText,
                        IssGuid = _profile.IssGuid
                    };

                    // Validate checks email, first name and last name, and that length and weight
                    // are empty or whole numbers before they are parsed below.
                    if (Validate())
                    {
                        Dialog.DisplayLoader("Wijzigen...", true);

                        var user = new UserInfo
                        {
                            Email = EmailText,
                            Firstname = PrenameText,
                            Lastname = SurnameText,
                            Length = string.IsNullOrEmpty(LengthText) ? 0 : int.Parse(LengthText),
                            Position = PositionText,
                            Weight = string.IsNullOrEmpty(WeightText) ? 0 : int.Parse(WeightText),
                            IssGuid = _profile.IssGuid
                        };

                        //Request APIService for a update
                        var response = await APIService.UpdateUser(user);

                        //Build message
                        var message = new UpdateProfileMessage
                        {
                            Profile = newProfile
                        };

                        // Other views receive the new profile only after the server accepts the
                        // update, and a subscriber must use the "update profile" key.
                        if (response)
                        {
                            //Send message
                            MessagingCenter.Send(message, "update profile");

                            //Go back
                            await Navigation.GoBack();

                            // The loader is hidden only after navigating back, so it covers the
                            // page transition.
                            Dialog.DisplayLoader("Wijzigen...", false);
                        }
                        else
                        {
                            Dialog.DisplayAlert("Fout bij het wijzigen!", "Er liep iets mis bij het wijzigen van het profiel!");
                            Dialog.DisplayLoader("Wijzigen...", false);
                        }
                    }

                    else
                    {
                        Dialog.DisplayAlert("Fout bij het Wijzigen!", "Niet alle velden zijn (juist) ingevuld!");
                    }
                });
            }
        }

        #endregion

        #region Validators

        /// <summary>
        /// The validate.
        /// </summary>
        /// <returns>The validate.</returns>
        private bool Validate()
        {
            //Validate Email
            EmailValid = IsValidEmail(EmailText) && IsValid(EmailText);

            // First and last names need only be non-empty; their content is not checked.
            PrenameValid = IsValid(PrenameText);

            SurnameValid = IsValid(SurnameText);

            // Weight and length may stay empty; otherwise they must be whole numbers.
            WeightValid = string.IsNullOrEmpty(WeightText) || int.TryParse(WeightText, out _);
            var lengthValid = string.IsNullOrEmpty(LengthText) || int.TryParse(LengthText, out _);

            return EmailValid && PrenameValid && SurnameValid && WeightValid && lengthValid;
        }

        /// <summary>
        /// The is valid.
        /// </summary>
        /// <returns><c>true</c>, if valid was ised, <c>false</c> otherwise.</returns>
        /// <param name="input">Input.</param>
        private bool IsValid(string input)
        {
            if (!string.IsNullOrEmpty(input))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The is valid email.
        /// </summary>
        /// <returns><c>true</c>, if valid email was ised, <c>false</c> otherwise.</returns>
        private bool IsValidEmail(string input)
        {
            var emailReg = @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$";
            if (!string.IsNullOrEmpty(input)) {
                var match = Regex.Match(input, emailReg);
                if (match.Success) {
                    return true;
                }
            }
            return false;
        }


        #endregion
    }
}
