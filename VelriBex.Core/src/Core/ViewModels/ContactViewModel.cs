using System;
using System.Windows.Input;
using VelriBex.Core.Infrastructure;

namespace VelriBex.Core.ViewModels
{
    /// <summary>
    /// Contact view model.
    /// </summary>
    public class ContactViewModel : BaseViewModel
    {
        #region Fields

        private string _DORREZOAddress;
        private string _DORREZOPhoneNr;
        private string _DORREZOEmail;
        private string _DORREZOSite;

        private const string FB_URL = "fb://profile/000000000000000";
        private const string FB_WEB_URL = "https://www.facebook.com/000000000000000";

        private const string TWITTER_URL = "twitter://user?screen_name=examplefederation";
        private const string TWITTER_WEB_URL = "https://twitter.com/examplefederation";

        private const string YOUTUBE_WEB_URL = "https://www.youtube.com/channel/UCexamplefederation";
        private const string YOUTUBE_URL = "youtube://channel/UCexamplefederation";

        private const string INSTAGRAM_URL = "https://www.instagram.com/example.federation/";

        #endregion

        #region Constructors

        public ContactViewModel()
        {
            // The federation's contact details are fixed values, set in the constructor so that
            // change notifications reach the bindings.
            DORREZOAddress = "Examplestreet 1 box 1\n0000 Exampletown";
            DORREZOEmail = "info@federation.example";
            DORREZOPhoneNr = "00 000 00 00";
            DorrezoSite = "http://www.federation.example";
        }

        #endregion

        #region Properties

        /// <summary>
        /// The VBLA address.
        /// </summary>
        /// <value>The V B LA address.</value>
        public string DORREZOAddress {
            get { return _DORREZOAddress; }
            set {
                _DORREZOAddress = value;
                OnPropertyChanged("DORREZOAddress");
            }
        }

        /// <summary>
        /// The DORREZO phone nr.
        /// </summary>
        /// <value>The V B LF h onenr.</value>
        public string DORREZOPhoneNr {
            get { return _DORREZOPhoneNr; }
            set {
                _DORREZOPhoneNr = value;
                OnPropertyChanged("DORREZOPhoneNr");
            }
        }

        /// <summary>
        /// The DORREZO email.
        /// </summary>
        /// <value>The V B LE mail.</value>
        public string DORREZOEmail {
            get { return _DORREZOEmail; }
            set {
                _DORREZOEmail = value;
                OnPropertyChanged("DORREZOEmail");
            }
        }

        /// <summary>
        /// The VBLs the site.
        /// </summary>
        /// <value>The dorrezo site.</value>
        public string DorrezoSite {
            get { return _DORREZOSite; }
            set {
                _DORREZOSite = value;
                OnPropertyChanged("DorrezoSite");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// The open facebook command.
        /// </summary>
        /// <value>The open facebook command.</value>
        public ICommand OpenFacebookCommand {
            get {
                return new CustomCommand(() => {
                    //Try to open via the Facebook app.
                    try
                    {
                        // Tries the native app first; opening its scheme throws when the app is
                        // missing, so the catch opens the web profile.
                        DeviceService.OpenURI(FB_URL);
                    }
                    catch (Exception)
                    {
                        //If failed, open via browser
                        DeviceService.OpenURI(FB_WEB_URL);
                    }
                });
            }
        }

        /// <summary>
        /// The open instagram command.
        /// </summary>
        /// <value>The open instagram command.</value>
        public ICommand OpenInstagramCommand {
            get {
                return new CustomCommand(() => {
                    try
                    {
                        // INSTAGRAM_URL is an https link, so it is the same value in both
                        // branches.
                        DeviceService.OpenURI(INSTAGRAM_URL);
                    }
                    catch (Exception)
                    {
                        DeviceService.OpenURI(INSTAGRAM_URL);
                    }
                });
            }
        }

        /// <summary>
        /// The open twitter command.
        /// </summary>
        /// <value>The open twitter command.</value>
        public ICommand OpenTwitterCommand {
            get {
                return new CustomCommand(() => {
                    try
                    {
                        DeviceService.OpenURI(TWITTER_URL);
                    }
                    catch (Exception)
                    {
                        DeviceService.OpenURI(TWITTER_WEB_URL);
                    }
                });
            }
        }

        /// <summary>
        /// The open mail command.
        /// </summary>
        /// <value>The open mail command.</value>
        public ICommand OpenMailCommand {
            get {
                return new CustomCommand<string>(obj => {
                    try
                    {
                        DeviceService.OpenURI("mailto:" + obj);
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// The open phone command.
        /// </summary>
        /// <value>The open phone command.</value>
        public ICommand OpenPhoneCommand {
            get {
                return new CustomCommand<string>(obj => {
                    try
                    {
                        // Spaces are stripped so a number like "00 000 00 00" is dialled as
                        // "000000000".
                        DeviceService.OpenURI("tel://" + obj.Replace(" ", string.Empty));
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// The open site command.
        /// </summary>
        /// <value>The open site command.</value>
        public ICommand OpenSiteCommand {
            get {
                return new CustomCommand<string>(obj => {
                    try
                    {
                        // The URL is passed unchanged, so the bound site value must already
                        // include its scheme, as DorrezoSite does.
                        DeviceService.OpenURI(obj);
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// The selected address command.
        /// </summary>
        /// <value>The selected address command.</value>
        public ICommand SelectedAddressCommand {
            get {
                return new CustomCommand<string>(async obj => {
                    Dialog.DisplayLoader("Locatie ophalen...", true);
                    var coordinates = await GeoCoderService.GetCoordinates(obj);
                    MapsService.OpenMaps(coordinates.Item1, coordinates.Item2);
                    Dialog.DisplayLoader("Locatie ophalen...", false);
                });
            }
        }

        /// <summary>
        /// The open you tube command.
        /// </summary>
        /// <value>The open you tube command.</value>
        public ICommand OpenYouTubeCommand {
            get {
                return new CustomCommand(() => {
                    try
                    {
                        DeviceService.OpenURI(YOUTUBE_URL);
                    }
                    catch (Exception)
                    {
                        DeviceService.OpenURI(YOUTUBE_WEB_URL);
                    }
                });
            }
        }

        #endregion
    }
}
