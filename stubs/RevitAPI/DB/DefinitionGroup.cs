// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A named group of definitions of a shared parameter file.</summary>
    public class DefinitionGroup : APIObject
    {
        internal DefinitionGroup(string name)
        {
            Name = name;
            Definitions = new Definitions();
        }

        internal string Name { get; }

        public Definitions Definitions { get; }
    }
}
