// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Faces of host objects.</summary>
    public static class HostObjectUtils
    {
        /// <summary>References to the upward-facing faces of the host (the top of a floor).</summary>
        public static IList<Reference> GetTopFaces(HostObject hostObject)
        {
            throw new NotImplementedException("HostObjectUtils.GetTopFaces");
        }

        /// <summary>References to the downward-facing faces of the host (the underside of a floor).</summary>
        public static IList<Reference> GetBottomFaces(HostObject hostObject)
        {
            throw new NotImplementedException("HostObjectUtils.GetBottomFaces");
        }
    }
}
