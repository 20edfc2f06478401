// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The settings of a shared parameter to create with <see cref="Definitions.Create"/>.</summary>
    public class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ParameterType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        internal ParameterType Type { get; }

        public bool Visible { get; set; } = true;

        public bool UserModifiable { get; set; } = true;
    }
}
