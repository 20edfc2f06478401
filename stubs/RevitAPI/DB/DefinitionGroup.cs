// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>A named group of definitions of a shared parameter file.</summary>
    public class DefinitionGroup : APIObject
    {
        internal DefinitionGroup(DefinitionFile file, int id, string name)
        {
            File = file;
            Id = id;
            Name = name;
            Definitions = new Definitions(this);
        }

        internal DefinitionFile File { get; }

        /// <summary>The group's number in the file.</summary>
        internal int Id { get; }

        internal string Name { get; }

        public Definitions Definitions { get; }
    }
}
