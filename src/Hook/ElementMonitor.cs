using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ObnoRex.RevitCommon.Hook
{
    /// <summary>
    /// 监视Revit界面线程的左键双击并引发DoubleClickElement：双击的第一下已选中元素，
    /// 故取活动文档中唯一选中的元素，选中的不是一个元素时为null
    /// </summary>
    public class ElementMonitor
    {
        #region 成员变量

        private readonly UIApplication m_UIApplication;

        private readonly MouseHook m_MouseHook;

        #endregion

        #region 构造函数

        private ElementMonitor(UIApplication uiApplication)
        {
            m_UIApplication = uiApplication;
            m_MouseHook = new MouseHook(HookHelper.GetCurrentThreadId());
            m_MouseHook.MouseDoubleClick += OnMouseDoubleClick;
            m_MouseHook.Install();
        }

        #endregion

        /// <summary>
        /// 监视器实例，注册前为null
        /// </summary>
        public static ElementMonitor Instance { get; private set; }

        /// <summary>
        /// 注册监视器；须在Revit的UI线程（如外部命令中）调用，重复注册无效
        /// </summary>
        /// <param name="uiApplication"></param>
        public static void Register(UIApplication uiApplication)
        {
            if (Instance == null)
            {
                Instance = new ElementMonitor(uiApplication);
            }
        }

        /// <summary>
        /// 双击元素事件；返回非0时拦截该双击
        /// </summary>
        public event HookHandler<DoubleClickElementEventArgs> DoubleClickElement;

        private int OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (DoubleClickElement == null)
            {
                return 0;
            }
            return DoubleClickElement(this, new DoubleClickElementEventArgs(GetSelectedElement()));
        }

        /// <summary>
        /// 活动文档中唯一选中的元素，否则为null
        /// </summary>
        private Element GetSelectedElement()
        {
            UIDocument uiDocument = m_UIApplication.ActiveUIDocument;
            if (uiDocument == null)
            {
                return null;
            }
            ICollection<ElementId> ids = uiDocument.Selection.GetElementIds();
            if (ids.Count != 1)
            {
                return null;
            }
            return uiDocument.Document.GetElement(ids.First());
        }
    }
}
