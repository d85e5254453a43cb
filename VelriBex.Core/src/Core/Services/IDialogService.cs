/*
 * Abstracts the app's dialogs. The loader and plain alerts return nothing, while prompts are
 * awaited for text, a confirmation or a CameraOptions choice.
 */
using System.Threading.Tasks;
using VelriBex.Core.Model.Enum;

namespace VelriBex.Core.Services
{
    public interface IDialogService
    {
        void DisplayLoader(string text, bool show);
        Task<string> DisplayInputAlert(string title, string message, string placeHolder, bool isResultDialog = false, bool isEnterDORREZONr = false);
        Task<string> DisplayEmailAlert(string title, string message);
        void DisplayAlert(string title, string message);
        /// <summary>
        /// Unlike DisplayAlert, this returns a Task, so a caller can wait until the alert
        /// completes.
        /// </summary>
        Task DisplayAlertWithResult(string title, string message);
        Task<bool> DisplayConfirmAlert(string title, string message);
        Task<CameraOptions> OpenCameraOptionsChooser(string title, string message, string option1, string option2, string cancelOption);
    }
}
