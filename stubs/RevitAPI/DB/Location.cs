// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>Where an element stands: a point (<see cref="LocationPoint"/>) or a curve (<see cref="LocationCurve"/>).</summary>
    public class Location : APIObject
    {
        internal Location()
        {
        }

        /// <summary>The element the location belongs to (set when the element gets it).</summary>
        internal Element Owner { get; set; }

        /// <summary>Moves the element (and what it hosts) by the vector; false when it cannot be moved.</summary>
        public bool Move(XYZ translation)
        {
            if (Owner?.Document == null)
            {
                Transform(DB.Transform.CreateTranslation(translation));
                return true;
            }
            Owner.Document.TransformElements(new[] { Owner }, DB.Transform.CreateTranslation(translation));
            return true;
        }

        /// <summary>Maps the location by the transform (a move or a rotation).</summary>
        internal virtual void Transform(Transform transform)
        {
        }
    }
}
