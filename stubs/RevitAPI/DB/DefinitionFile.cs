// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A shared parameter file: groups of parameter definitions.</summary>
    public class DefinitionFile : APIObject
    {
        internal DefinitionFile()
        {
        }

        public DefinitionGroups Groups { get; } = new DefinitionGroups();
    }
}
