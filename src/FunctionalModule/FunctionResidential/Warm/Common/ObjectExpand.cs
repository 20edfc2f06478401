namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    /// <summary>
    /// 对象拓展
    /// </summary>
    public static class ObjectExpand
    {
        /// <summary>
        /// 转换为指定类型，类型不符时为null
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T As<T>(this object obj) where T : class
        {
            return obj as T;
        }
    }
}
