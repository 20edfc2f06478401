// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A placed copy of a symbol's geometry (as in a family instance).</summary>
    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement symbolGeometry;

        internal GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            this.symbolGeometry = symbolGeometry;
            Transform = transform;
        }

        /// <summary>From the symbol's coordinates to the model's.</summary>
        public Transform Transform { get; }

        /// <summary>The symbol's geometry placed in the model.</summary>
        public GeometryElement GetInstanceGeometry() => (GeometryElement)symbolGeometry.CreateTransformedObject(Transform);

        internal override GeometryObject CreateTransformedObject(Transform transform)
        {
            return new GeometryInstance(symbolGeometry, transform.Multiply(Transform));
        }
    }
}
