// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>Binds a parameter to the instances of the categories.</summary>
    public class InstanceBinding : ElementBinding
    {
        internal InstanceBinding(CategorySet categorySet)
            : base(categorySet)
        {
        }
    }
}
