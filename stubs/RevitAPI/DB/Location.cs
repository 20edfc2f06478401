// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>Where an element stands: a point (<see cref="LocationPoint"/>) or a curve (<see cref="LocationCurve"/>).</summary>
    public class Location : APIObject
    {
        internal Location()
        {
        }

        /// <summary>Moves the element by the vector; false when it cannot be moved.</summary>
        public bool Move(XYZ translation)
        {
            throw new NotImplementedException("Location.Move");
        }
    }
}
