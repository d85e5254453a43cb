using System;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable SA1649 // File '{0}' should contain only one type.
#pragma warning disable SA1402 // From InternalRefitGenerator.cs

namespace VelriBex.Core.RefitInternalGenerated
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
#if !REFIT_LIB
    internal
#endif
    sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}
