/*
 * Declares the three caller-info attribute types as empty, sealed, internal attribute classes.
 */
using System;

namespace System.Runtime.CompilerServices
{
    internal sealed class CallerMemberNameAttribute : Attribute
    {
    }

    internal sealed class CallerFilePathAttribute : Attribute
    {
    }

    internal sealed class CallerLineNumberAttribute : Attribute
    {
    }
}
