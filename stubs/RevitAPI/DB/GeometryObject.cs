// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A piece of geometry: curve, solid, face, edge, instance or element geometry.</summary>
    public class GeometryObject : APIObject
    {
        /// <summary>The object mapped by the transform (used by instance geometry).</summary>
        internal virtual GeometryObject CreateTransformedObject(Transform transform) => this;
    }
}
