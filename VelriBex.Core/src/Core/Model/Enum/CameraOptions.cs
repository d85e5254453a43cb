/*
 * Result type of IDialogService.OpenCameraOptionsChooser, with values 0 to 2.
 */
using System;

namespace VelriBex.Core.Model.Enum
{
    public enum CameraOptions
    {
        PickPhoto,
        TakePhoto,
        Other
    }
}
