// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>Binds a parameter to the element types of the categories.</summary>
    public class TypeBinding : ElementBinding
    {
        internal TypeBinding(CategorySet categorySet)
            : base(categorySet)
        {
        }
    }
}
