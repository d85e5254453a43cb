/*
 * Shows native AppCompat dialogs on the Android side and turns the user's button taps into
 * awaitable results. Each prompting method creates a TaskCompletionSource, builds a non-cancelable
 * dialog, shows it, then looks up its buttons and attaches Click handlers. Those handlers set the
 * result and dismiss the dialog themselves, so a handler can leave the dialog open when validation
 * fails. The input dialogs share one layout: a hidden red warning label above one or two edit
 * fields, all with 24 dp side margins. Validate and IsValidInput check security codes and scores,
 * IsValidEmail checks addresses, and DisplayLoader keeps its spinner in a field between its show
 * and hide calls.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using VelriBex.Constants;
using VelriBex.Core.Model.Enum;
using VelriBex.Core.Services;
using Xamarin.Forms.Platform.Android;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Forms = Xamarin.Forms.Forms;

namespace VelriBex.Droid.Services
{
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Holds the spinner created by the latest DisplayLoader show call, so that the next hide
        /// call can dismiss it; a second show before a hide replaces the reference to the first
        /// spinner.
        /// </summary>
        private ProgressDialog _pDialog;
        /// <summary>
        /// Set to Forms.Context at the start of each dialog method and used to build that call's
        /// views.
        /// </summary>
        private Context _context;

        /// <summary>
        /// Show and hide must come in pairs. With show true it builds a new indeterminate spinner
        /// carrying the text, and with show false it dismisses the stored spinner and ignores the
        /// text.
        /// </summary>
        public void DisplayLoader(string text, bool show)
        {
            if (show)
            {
                _pDialog = new ProgressDialog(Forms.Context, Resource.Style.AppCompatAlertDialogStyle);
                _pDialog.Indeterminate = true;
                _pDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                _pDialog.SetMessage(text);
                // Non-cancelable, so the back key does not close the spinner; only a hide call
                // does.
                _pDialog.SetCancelable(false);
                _pDialog.Show();
            }
            else
            {
                _pDialog.Dismiss();
            }
        }

        /// <summary>
        /// With isResultDialog false it asks for one value, and with true it asks for two scores.
        /// The task completes with the typed text, with "home-away" for scores, or with an empty
        /// string on Cancel. isEnterDORREZONr is read only in the one-field branch, where true
        /// skips validation.
        /// </summary>
        public Task<string> DisplayInputAlert(string title, string message, string placeHolder, bool isResultDialog,
            bool isEnterDORREZONr)
        {
            _context = Forms.Context;

            DisplayMetrics metrics = Forms.Context.Resources.DisplayMetrics;
            // Converts 24 dp to pixels for the side margins; at density 2.0 this yields 48 pixels.
            int left = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 24f, metrics);

            if (!isResultDialog)
            {
                // The returned task stays pending until the OK or Cancel handler below calls
                // SetResult, and the caller's await resumes at that moment.
                var tcs = new TaskCompletionSource<string>();
                var dialogBuilder = new AlertDialog.Builder(_context, Resource.Style.AppCompatAlertDialogStyle);
                dialogBuilder.SetTitle(title);
                dialogBuilder.SetMessage(message);
                var layout = new LinearLayoutCompat(_context);
                layout.Orientation = LinearLayoutCompat.Vertical;
                var layoutParams = new LinearLayoutCompat.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent);
                // These same parameters are reused for the label and the field, giving both the
                // same 24 dp left and right margins and full width.
                layoutParams.SetMargins(left, 0, left, 0);

                AppCompatTextView lblWarning = new AppCompatTextView(_context);
                lblWarning.SetTextColor(Color.Red);
                // Added before the input, so the warning appears above the field once it is made
                // visible.
                layout.AddView(lblWarning, layoutParams);
                // The warning label stays hidden until the security code fails validation.
                lblWarning.Visibility = ViewStates.Gone;

                var inputDialogInput = new AppCompatEditText(_context);
                inputDialogInput.Hint = placeHolder;
                inputDialogInput.SetTextSize(ComplexUnitType.Sp, 12f);
                inputDialogInput.SetHintTextColor(DefaultColors.DarkGrayColor.ToAndroid());
                inputDialogInput.SetTextColor(DefaultColors.MainTextColor.ToAndroid());
                inputDialogInput.Background.SetColorFilter(DefaultColors.MainTextColor.ToAndroid(),
                    PorterDuff.Mode.SrcIn);
                inputDialogInput.InputType = InputTypes.ClassText;
                layout.AddView(inputDialogInput, layoutParams);

                // The null listeners only make the buttons exist; their real behaviour comes from
                // the Click handlers attached after Show.
                dialogBuilder.SetPositiveButton("OK", (EventHandler<DialogClickEventArgs>)null);
                dialogBuilder.SetNegativeButton("Cancel", (EventHandler<DialogClickEventArgs>)null);
                // With cancelable false, the back key and taps outside do not close the dialog, so
                // the task is completed through the buttons.
                dialogBuilder.SetCancelable(false);

                var inputDialog = dialogBuilder.Create();
                inputDialog.SetView(layout);
                inputDialog.Show();

                // The buttons are looked up only after Show, once the dialog has built its button
                // views.
                var okayButton = inputDialog.GetButton((int)DialogButtonType.Positive);
                var cancelButton = inputDialog.GetButton((int)DialogButtonType.Negative);

                okayButton.Click += (sender, e) =>
                {
                    // A security code must have the format 1234; a member number is returned as
                    // typed.
                    if (!isEnterDORREZONr)
                    {
                        // On failure Validate shows the warning and turns the text red. The dialog
                        // stays open and the task pending, so the user can correct the code and
                        // tap OK again.
                        if (Validate(inputDialogInput, null, lblWarning))
                        {
                            tcs.SetResult(inputDialogInput.Text);
                            inputDialog.Dismiss();
                        }
                    }
                    else
                    {
                        // Returned without any check, so an empty OK entry produces the same empty
                        // string as Cancel.
                        tcs.SetResult(inputDialogInput.Text);
                        inputDialog.Dismiss();
                    }
                };

                cancelButton.Click += (sender, e) =>
                {
                    // Cancel is reported as an empty string, not as null or a cancelled task, so
                    // callers test for empty text.
                    tcs.SetResult(string.Empty);
                    inputDialog.Dismiss();
                };

                return tcs.Task;
            }
            else
            {
                // The result variant uses the same dialog shell as above, but with two numeric
                // score fields instead of one text field.
                var tcs = new TaskCompletionSource<string>();
                var dialogBuilder = new AlertDialog.Builder(_context, Resource.Style.AppCompatAlertDialogStyle);
                dialogBuilder.SetTitle(title);
                dialogBuilder.SetMessage(message);
                var layout = new LinearLayoutCompat(_context);
                layout.Orientation = LinearLayoutCompat.Vertical;
                var layoutParams = new LinearLayoutCompat.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent);
                layoutParams.SetMargins(left, 0, left, 0);

                AppCompatTextView lblWarning = new AppCompatTextView(_context);
                lblWarning.SetTextColor(Color.Red);
                layout.AddView(lblWarning, layoutParams);
                lblWarning.Visibility = ViewStates.Gone;

                var inputDialogResultHome = new AppCompatEditText(_context);
                inputDialogResultHome.Hint = "Uitslag thuisteam";
                inputDialogResultHome.SetHintTextColor(DefaultColors.DarkGrayColor.ToAndroid());
                inputDialogResultHome.SetTextColor(DefaultColors.MainTextColor.ToAndroid());
                inputDialogResultHome.Background.SetColorFilter(DefaultColors.MainTextColor.ToAndroid(),
                    PorterDuff.Mode.SrcIn);
                // ClassNumber asks for a numeric keyboard. Validate still checks the length and
                // the parse on OK.
                inputDialogResultHome.InputType = InputTypes.ClassNumber;
                layout.AddView(inputDialogResultHome, layoutParams);

                var inputDialogResultAway = new AppCompatEditText(_context);
                inputDialogResultAway.Hint = "Uitslag uitteam";
                inputDialogResultAway.SetHintTextColor(DefaultColors.DarkGrayColor.ToAndroid());
                inputDialogResultAway.SetTextColor(DefaultColors.MainTextColor.ToAndroid());
                inputDialogResultAway.Background.SetColorFilter(DefaultColors.MainTextColor.ToAndroid(),
                    PorterDuff.Mode.SrcIn);
                inputDialogResultAway.InputType = InputTypes.ClassNumber;
                layout.AddView(inputDialogResultAway, layoutParams);

                dialogBuilder.SetPositiveButton("OK", (EventHandler<DialogClickEventArgs>)null);
                dialogBuilder.SetNegativeButton("Cancel", (EventHandler<DialogClickEventArgs>)null);
                dialogBuilder.SetCancelable(false);

                var inputDialog = dialogBuilder.Create();
                inputDialog.SetView(layout);
                inputDialog.Show();

                var okayButton = inputDialog.GetButton((int)DialogButtonType.Positive);
                var cancelButton = inputDialog.GetButton((int)DialogButtonType.Negative);

                okayButton.Click += (sender, e) =>
                {
                    // Validate checks both scores on every tap, so each field is recoloured even
                    // when the other one fails.
                    if (Validate(inputDialogResultHome, inputDialogResultAway, lblWarning))
                    {
                        // Joins the two scores with a dash: home "3" and away "12" give "3-12".
                        tcs.SetResult(string.Concat(inputDialogResultHome.Text, "-", inputDialogResultAway.Text));
                        inputDialog.Dismiss();
                    }
                };

                cancelButton.Click += (sender, e) =>
                {
                    // As in the one-field variant, Cancel completes with an empty string.
                    tcs.SetResult(string.Empty);
                    inputDialog.Dismiss();
                };

                return tcs.Task;
            }
        }

        /// <summary>
        /// Shows the same single-field layout as DisplayInputAlert. The task completes with the
        /// address when OK is tapped with text that IsValidEmail accepts, or with an empty string
        /// on Cancel.
        /// </summary>
        public Task<string> DisplayEmailAlert(string title, string message)
        {
            _context = Forms.Context;

            DisplayMetrics metrics = Forms.Context.Resources.DisplayMetrics;
            int left = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 24f, metrics);

            var tcs = new TaskCompletionSource<string>();
            var dialogBuilder = new AlertDialog.Builder(_context, Resource.Style.AppCompatAlertDialogStyle);
            dialogBuilder.SetTitle(title);
            dialogBuilder.SetMessage(message);
            var layout = new LinearLayoutCompat(_context);
            layout.Orientation = LinearLayoutCompat.Vertical;
            var layoutParams = new LinearLayoutCompat.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.WrapContent);
            layoutParams.SetMargins(left, 0, left, 0);

            AppCompatTextView lblWarning = new AppCompatTextView(_context);
            lblWarning.SetTextColor(Color.Red);
            layout.AddView(lblWarning, layoutParams);
            lblWarning.Visibility = ViewStates.Gone;

            var inputDialogInput = new AppCompatEditText(_context);
            inputDialogInput.Hint = "E-mailadres";
            inputDialogInput.SetHintTextColor(DefaultColors.DarkGrayColor.ToAndroid());
            inputDialogInput.SetTextColor(DefaultColors.MainTextColor.ToAndroid());
            inputDialogInput.Background.SetColorFilter(DefaultColors.MainTextColor.ToAndroid(),
                PorterDuff.Mode.SrcIn);
            // A text field of the e-mail variation.
            inputDialogInput.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            layout.AddView(inputDialogInput, layoutParams);

            dialogBuilder.SetPositiveButton("OK", (EventHandler<DialogClickEventArgs>)null);
            dialogBuilder.SetNegativeButton("Cancel", (EventHandler<DialogClickEventArgs>)null);
            dialogBuilder.SetCancelable(false);

            var inputDialog = dialogBuilder.Create();
            inputDialog.SetView(layout);
            inputDialog.Show();

            var okayButton = inputDialog.GetButton((int)DialogButtonType.Positive);
            var cancelButton = inputDialog.GetButton((int)DialogButtonType.Negative);

            okayButton.Click += (sender, e) =>
            {
                // An invalid address only turns the text red; the dialog stays open and the task
                // pending until a valid entry or Cancel.
                if (IsValidEmail(inputDialogInput))
                {
                    tcs.SetResult(inputDialogInput.Text);
                    inputDialog.Dismiss();
                }
            };

            cancelButton.Click += (sender, e) =>
            {
                tcs.SetResult(string.Empty);
                inputDialog.Dismiss();
            };

            return tcs.Task;
        }

        /// <summary>
        /// Returns as soon as the dialog is shown, with nothing to await. The OK button keeps the
        /// builder's default behaviour of dismissing, and this dialog is left cancelable.
        /// </summary>
        public void DisplayAlert(string title, string message)
        {
            _context = Forms.Context;
            var dialog = new AlertDialog.Builder(_context, Resource.Style.AppCompatAlertDialogStyle);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.SetPositiveButton("OK", (EventHandler<DialogClickEventArgs>)null);
            dialog.Show();
        }

        /// <summary>
        /// Completes with true for the positive button and false for the negative one. Because the
        /// dialog is non-cancelable, these buttons are its only way out.
        /// </summary>
        public Task<bool> DisplayConfirmAlert(string title, string message)
        {
            _context = Forms.Context;
            var tcs = new TaskCompletionSource<bool>();
            var dialog = new AlertDialog.Builder(_context, Resource.Style.AppCompatAlertDialogStyle);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.SetPositiveButton("Ga naar wedstrijddetail", (EventHandler<DialogClickEventArgs>)null);
            dialog.SetNegativeButton("Annuleer", (EventHandler<DialogClickEventArgs>)null);
            dialog.SetCancelable(false);

            var inputDialog = dialog.Create();
            inputDialog.Show();
            var okayButton = inputDialog.GetButton((int)DialogButtonType.Positive);
            var cancelButton = inputDialog.GetButton((int)DialogButtonType.Negative);

            okayButton.Click += (sender, e) =>
            {
                // The positive button completes the task with true before dismissing.
                tcs.SetResult(true);
                inputDialog.Dismiss();
            };

            cancelButton.Click += (sender, e) =>
            {
                tcs.SetResult(false);
                inputDialog.Dismiss();
            };

            return tcs.Task;
        }

        /// <summary>
        /// The task completes when OK is tapped, so callers can await the user's acknowledgement;
        /// the bool set inside is not exposed through the plain Task.
        /// </summary>
        public Task DisplayAlertWithResult(string title, string message)
        {
            _context = Forms.Context;
            var tcs = new TaskCompletionSource<bool>();
            var dialog = new AlertDialog.Builder(_context, Resource.Style.AppCompatAlertDialogStyle);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.SetPositiveButton("OK", (EventHandler<DialogClickEventArgs>)null);
            dialog.SetCancelable(false);

            var inputDialog = dialog.Create();
            inputDialog.Show();
            var okayButton = inputDialog.GetButton((int)DialogButtonType.Positive);

            okayButton.Click += (sender, e) =>
            {
                tcs.SetResult(true);
                inputDialog.Dismiss();
            };

            return tcs.Task;
        }

        /// <summary>
        /// option1 maps to TakePhoto, option2 to PickPhoto and the neutral button to Other, whatever
        /// texts the caller passes.
        /// </summary>
        public Task<CameraOptions> OpenCameraOptionsChooser(string title, string message, string option1, string option2,
            string cancelOption)
        {
            // Unlike the other dialogs, this builder gets no style resource, so it uses the
            // context's default dialog theme.
            var context = Forms.Context;
            var tcs = new TaskCompletionSource<CameraOptions>();
            var dialog = new AlertDialog.Builder(context);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.SetPositiveButton(option1, (EventHandler<DialogClickEventArgs>)null);
            dialog.SetNegativeButton(option2, (EventHandler<DialogClickEventArgs>)null);
            dialog.SetNeutralButton(cancelOption, (EventHandler<DialogClickEventArgs>)null);
            dialog.SetCancelable(false);

            var inputDialog = dialog.Create();
            inputDialog.Show();
            var option1Button = inputDialog.GetButton((int)DialogButtonType.Positive);
            var option2Button = inputDialog.GetButton((int)DialogButtonType.Negative);
            var cancelOptionButton = inputDialog.GetButton((int)DialogButtonType.Neutral);

            option1Button.Click += (sender, e) =>
            {
                // Whatever text the caller passed, the positive button always yields TakePhoto.
                tcs.SetResult(CameraOptions.TakePhoto);
                inputDialog.Dismiss();
            };

            option2Button.Click += (sender, e) =>
            {
                tcs.SetResult(CameraOptions.PickPhoto);
                inputDialog.Dismiss();
            };

            cancelOptionButton.Click += (sender, e) =>
            {
                tcs.SetResult(CameraOptions.Other);
                inputDialog.Dismiss();
            };

            return tcs.Task;
        }

        private bool IsValidEmail(AppCompatEditText input)
        {
            string regex = @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$";
            if (!string.IsNullOrEmpty(input.Text) && System.Text.RegularExpressions.Regex.Match(input.Text, regex).Success)
            {
                input.SetTextColor(Color.Black);
                return true;
            }
            else
            {
                input.SetTextColor(Color.Red);
                return false;
            }
        }

        /// <summary>
        /// When secondText is given, it checks two scores, each with at most 3 characters. When
        /// secondText is null, it checks a security code of exactly 4 characters. Valid fields get
        /// the main text colour and invalid ones turn red, and any failure makes the warning label
        /// visible with a message. The result is true only if every checked field passes.
        /// </summary>
        private bool Validate(AppCompatEditText firstText, AppCompatEditText secondText, AppCompatTextView lblWarning)
        {
            if (secondText != null)
            {
                bool isFirstInputValid = false;
                bool isSecondInputValid = false;

                if (IsValidInput(firstText.Text, 3, true))
                {
                    isFirstInputValid = true;
                    firstText.SetTextColor(DefaultColors.MainTextColor.ToAndroid());
                }
                else
                {
                    lblWarning.Visibility = ViewStates.Visible;
                    // When both scores fail, the away message follows this one.
                    lblWarning.Text = "'Uitslag thuisteam' moet numeriek zijn en niet meer dan 3 cijfers hebben. \n";
                    firstText.SetTextColor(Color.Red);
                }

                if (IsValidInput(secondText.Text, 3, true))
                {
                    isSecondInputValid = true;
                    secondText.SetTextColor(DefaultColors.MainTextColor.ToAndroid());
                }
                else
                {
                    lblWarning.Visibility = ViewStates.Visible;
                    // If the home score passed, any label text left from an earlier tap is
                    // dropped, so only the away message is shown.
                    lblWarning.Text = (isFirstInputValid ? string.Empty : lblWarning.Text) + "'Uitslag uitteam' moet numeriek zijn en niet meer dan 3 cijfers hebben. \n";
                    secondText.SetTextColor(Color.Red);
                }

                if (isFirstInputValid && isSecondInputValid)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // The security code uses exact-length mode with 4 characters, so "123" and "12345"
                // both fail.
                if (IsValidInput(firstText.Text, 4, false))
                {
                    firstText.SetTextColor(DefaultColors.MainTextColor.ToAndroid());
                    return true;
                }
                else
                {
                    lblWarning.Visibility = ViewStates.Visible;
                    lblWarning.Text = $"Je security code moet van het formaat 1234 zijn!";
                    firstText.SetTextColor(Color.Red);
                    return false;
                }
            }
        }

        /// <summary>
        /// In code mode (isResult false) the length must equal chars; in score mode (isResult true)
        /// it may not exceed chars. Both modes then need int.TryParse to succeed. With the default
        /// number style this also accepts a leading sign or surrounding whitespace, so "-123"
        /// counts as a valid 4-character code.
        /// </summary>
        private bool IsValidInput(string input, int chars, bool isResult)
        {
            if (!isResult)
            {
                if (input.Length != chars)
                    return false;

                if (!int.TryParse(input, out int _))
                    return false;

                return true;
            }
            else
            {
                // Empty text passes this length check but fails the TryParse below, so an empty
                // score is rejected.
                if (input.Length > chars)
                    return false;

                if (!int.TryParse(input, out int _))
                    return false;

                return true;
            }
        }
    }
}
