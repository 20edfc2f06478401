// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB.Plumbing
{
    public static class PlumbingUtils
    {
        /// <summary>Splits the pipe at the point into two pipes; returns the id of the new one.</summary>
        public static ElementId BreakCurve(Document document, ElementId pipeId, XYZ ptBreak)
        {
            throw new NotImplementedException("PlumbingUtils.BreakCurve");
        }
    }
}
