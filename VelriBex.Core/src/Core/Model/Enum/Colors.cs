/*
 * Four colour names with implicit values 0 to 3, Red first.
 */
using System;

namespace VelriBex.Core.Model.Enum
{
    public enum Colors
    {
        Red,
        Blue,
        Green,
        Yellow
    }
}
