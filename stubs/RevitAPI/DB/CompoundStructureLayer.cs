// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>One layer of a wall type's structure: its function and thickness in feet.</summary>
    public class CompoundStructureLayer
    {
        internal CompoundStructureLayer(double width, MaterialFunctionAssignment function)
        {
            Width = width;
            Function = function;
        }

        public MaterialFunctionAssignment Function { get; internal set; }

        public double Width { get; set; }

        internal CompoundStructureLayer Copy()
        {
            return new CompoundStructureLayer(Width, Function);
        }
    }
}
