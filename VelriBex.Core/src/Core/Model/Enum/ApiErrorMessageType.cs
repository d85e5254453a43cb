/*
 * Outcomes of Register and ForgotPassword; ACCOUNTALREADYEXISTS is 0, the default value.
 */
using System;

namespace VelriBex.Core.Model.Enum
{
    public enum ApiErrorMessageType
    {
        ACCOUNTALREADYEXISTS,
        OK,
        ERROR,
        WRONGINPUT
    }
}
