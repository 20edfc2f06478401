// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A parameter definition of a shared parameter file.</summary>
    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(ExternalDefinitionCreationOptions options, Guid guid, string description)
            : base(options.Name, options.Type)
        {
            GUID = guid;
            Visible = options.Visible;
            UserModifiable = options.UserModifiable;
            Description = description ?? string.Empty;
        }

        /// <summary>The id that identifies the parameter in every document it is bound in.</summary>
        internal Guid GUID { get; }

        internal bool Visible { get; }

        internal bool UserModifiable { get; }

        internal string Description { get; }
    }
}
