// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.Attributes
{
    /// <summary>How the host wraps a command in transactions.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }
}
