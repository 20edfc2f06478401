namespace ObnoRex.RevitCommon.Entity.RevitProjectInfo
{
    /// <summary>
    /// Record linking a view to a URL; the ViewId is stored as a string, not a Revit ElementId.
    /// </summary>
    public class DFDwgMsg
    {
        public DFDwgMsg()
        {
        }

        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="viewId">视图ID</param>
        /// <param name="viewName">视图名称</param>
        /// <param name="uri">Uri</param>
        public DFDwgMsg(string viewId, string viewName, string uri)
        {
            // Values are stored unchecked, and null is accepted for any of them.
            ViewId = viewId;
            ViewName = viewName;
            URL = uri;
        }

        /// <summary>
        /// 视图ID
        /// </summary>
        public string ViewId { get; set; }

        /// <summary>
        /// 视图名称
        /// </summary>
        public string ViewName { get; set; }

        /// <summary>
        /// Url
        /// </summary>
        public string URL { get; set; }
    }
}
