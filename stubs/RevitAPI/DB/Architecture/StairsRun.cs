// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A run of a stair.</summary>
    public class StairsRun : Element
    {
        internal StairsRun()
        {
        }

        internal CurveLoop StairsPath { get; set; }

        /// <summary>The walking path of the run.</summary>
        public CurveLoop GetStairsPath()
        {
            return StairsPath;
        }
    }
}
