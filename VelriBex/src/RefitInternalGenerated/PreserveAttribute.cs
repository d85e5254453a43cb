/*
 * Attribute that the Xamarin linker recognizes by name, keeping the types and members it marks
 * from being stripped. It is excluded from code coverage.
 */
using System;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable all
namespace VelriBex.RefitInternalGenerated
{
	[ExcludeFromCodeCoverage]
	[AttributeUsage (AttributeTargets.Class 
	               | AttributeTargets.Constructor 
	               | AttributeTargets.Delegate
                   | AttributeTargets.Enum 
                   | AttributeTargets.Event 
                   | AttributeTargets.Field 
                   | AttributeTargets.Interface 
                   | AttributeTargets.Method 
                   | AttributeTargets.Property
                   | AttributeTargets.Struct)]
    sealed class PreserveAttribute : Attribute
    {
        /// <summary>
        /// AllMembers keeps every member of a marked type. Conditional keeps the marked item only
        /// when its containing type is also kept.
        /// </summary>
        public bool AllMembers;
        public bool Conditional;
    }
}
