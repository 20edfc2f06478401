// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A closed region of a level's plan, bounded by walls and room separation lines.</summary>
    public class PlanCircuit : APIObject
    {
        /// <summary>Whether a room already stands in the region.</summary>
        public bool IsRoomLocated
        {
            get { throw new NotImplementedException("PlanCircuit.IsRoomLocated"); }
        }
    }
}
