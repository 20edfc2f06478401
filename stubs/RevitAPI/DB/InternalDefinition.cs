// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The definition of a parameter in a document: a built-in one or one bound from a definition file.</summary>
    public class InternalDefinition : Definition
    {
        internal InternalDefinition(string name, ParameterType parameterType, BuiltInParameter? builtInParameter)
            : base(name, parameterType)
        {
            BuiltInParameter = builtInParameter;
        }

        /// <summary>The built-in parameter; null for a parameter that is not built in.</summary>
        internal BuiltInParameter? BuiltInParameter { get; }
    }
}
