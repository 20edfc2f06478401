using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ObnoRex.RevitCommon.ExternalEventHelper
{
    /// <summary>
    /// 外部事件处理基类：TriggerExecute 发起事件，Revit 空闲时调用 Execute，然后执行 ExecutedDelegate
    /// </summary>
    public abstract class ExternalEventHandlerBase : IExternalEventHandler
    {
        private readonly ExternalEvent externalEvent;

        public ExternalEventHandlerBase()
        {
            externalEvent = ExternalEvent.Create(this);
        }

        public ExternalEventHandlerBase(Document doc) : this()
        {
        }

        public ExternalEventHandlerBase(Document doc, BimTempData tempData) : this(doc)
        {
        }

        public UIApplication UiApp { get; private set; }

        /// <summary>
        /// 事件执行后的回调
        /// </summary>
        public ExecutedDelegate ExecutedDelegate;

        public abstract void Execute();

        public void Execute(UIApplication app)
        {
            UiApp = app;
            Execute();
            ExecutedDelegate?.Invoke();
        }

        public string GetName()
        {
            return GetType().Name;
        }

        public void ClearExecutedDelegate()
        {
            ExecutedDelegate = null;
        }

        public void TriggerExecute()
        {
            externalEvent.Raise();
        }
    }
}
