/*
 * Distinguishes blog items from event items, numbered 0 and 1.
 */
using System;

namespace VelriBex.Core.Model.Enum
{
    public enum ApiItemType
    {
        Blog,
        Event
    }
}
