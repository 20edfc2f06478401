/*
 * Reads an import instance's placement transform from the first object of its geometry, extracted
 * with default Options.
 */
#region Namespaces


using Autodesk.Revit.DB;

#endregion

#region Class JtImportInstance
namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 导入扩展类
    /// </summary>
    public static class JtImportInstance
    {
        /// <summary>
        /// 获取变换矩阵ImportInstance.
        /// </summary>
        /// <param name="importInstance"></param>
        /// <returns></returns>
        public static Transform GetTransform(this ImportInstance importInstance)
        {
            Transform transform = null;



            GeometryElement gel = importInstance.get_Geometry(new Options());



            // Only the first geometry object is read and it must be a GeometryInstance; empty
            // geometry leaves transform null.
            foreach (GeometryObject geob in gel)
            {

                var gei = geob as GeometryInstance;



                transform = gei.Transform;
                break;
            }
            return transform;
        }
    }
}
#endregion // JtImportInstance
