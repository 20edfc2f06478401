// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The type of a system (a piping system type, for example).</summary>
    public class MEPSystemType : ElementType
    {
        public string Abbreviation { get; internal set; }

        public MEPSystemClassification SystemClassification { get; internal set; }
    }
}
