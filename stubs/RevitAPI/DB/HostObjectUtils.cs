// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Faces of host objects.</summary>
    public static class HostObjectUtils
    {
        /// <summary>References to the upward-facing faces of the host's solid (the top of a floor or wall).</summary>
        public static IList<Reference> GetTopFaces(HostObject hostObject)
        {
            return FacesFacing(hostObject, 1);
        }

        /// <summary>References to the downward-facing faces of the host's solid (the underside of a floor).</summary>
        public static IList<Reference> GetBottomFaces(HostObject hostObject)
        {
            return FacesFacing(hostObject, -1);
        }

        /// <summary>References to the flat faces whose normal points up (side 1) or down (side -1).</summary>
        private static IList<Reference> FacesFacing(HostObject hostObject, int side)
        {
            if (hostObject == null)
            {
                throw new ArgumentNullException(nameof(hostObject));
            }
            var references = new List<Reference>();
            foreach (Solid solid in Solid.Of(hostObject))
            {
                foreach (Face face in solid.Faces)
                {
                    if (face is PlanarFace planar && planar.FaceNormal.Z * side > 1.0e-9)
                    {
                        references.Add(new Reference(hostObject.Id, (GeometryObject)planar));
                    }
                }
            }
            return references;
        }
    }
}
