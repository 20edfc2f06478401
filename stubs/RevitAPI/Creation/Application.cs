// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    /// <summary>Makes plain objects not held by a document (<see cref="ApplicationServices.Application.Create"/>).</summary>
    public class Application
    {
        internal Application()
        {
        }

        public CategorySet NewCategorySet()
        {
            return new CategorySet();
        }

        public InstanceBinding NewInstanceBinding(CategorySet categorySet)
        {
            return new InstanceBinding(categorySet);
        }

        public TypeBinding NewTypeBinding(CategorySet categorySet)
        {
            return new TypeBinding(categorySet);
        }

        public Options NewGeometryOptions()
        {
            return new Options();
        }
    }
}
