// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A ray hit: the reference hit and its distance from the ray's origin.</summary>
    public class ReferenceWithContext
    {
        private readonly Reference reference;

        internal ReferenceWithContext(Reference reference, double proximity)
        {
            this.reference = reference;
            Proximity = proximity;
        }

        /// <summary>The distance from the ray's origin to the hit, in feet.</summary>
        public double Proximity { get; }

        public Reference GetReference()
        {
            return reference;
        }
    }
}
