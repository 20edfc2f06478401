using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Filter.FilterClass
{
    /// <summary>
    /// 过滤器类
    /// </summary>
    public class Filter
    {
    }
}
