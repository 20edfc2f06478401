// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A grid line.</summary>
    public class Grid : DatumPlane
    {
        internal Grid()
        {
        }

        public Curve Curve { get => Get<Curve>(); internal set => Set(value); }
    }
}
