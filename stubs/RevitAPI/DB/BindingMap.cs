// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The parameter bindings of a document: which definitions its elements of which categories get.</summary>
    public class BindingMap : DefinitionBindingMap
    {
        internal BindingMap()
        {
        }

        /// <summary>Binds the definition; false when it is bound already.</summary>
        public bool Insert(Definition key, Binding item)
        {
            return Add(key, item);
        }

        /// <summary>Binds the definition, shown in the parameter group; false when it is bound already.</summary>
        public bool Insert(Definition key, Binding item, BuiltInParameterGroup parameterGroup)
        {
            return Add(key, item);
        }

        /// <summary>Binds the definition anew (its binding's categories changed, or another kind of binding).</summary>
        public bool ReInsert(Definition key, Binding item)
        {
            return Replace(key, item);
        }
    }
}
