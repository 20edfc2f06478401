// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// A request to run a handler in the host's API context. <see cref="Raise"/> queues it; the host runs the
    /// queue with <see cref="ExecutePending"/> when it is idle.
    /// </summary>
    public class ExternalEvent
    {
        private static readonly List<ExternalEvent> pending = new List<ExternalEvent>();
        private readonly IExternalEventHandler handler;

        private ExternalEvent(IExternalEventHandler handler)
        {
            this.handler = handler;
        }

        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);

        public ExternalEventRequest Raise()
        {
            if (pending.Contains(this))
            {
                return ExternalEventRequest.Pending;
            }
            pending.Add(this);
            return ExternalEventRequest.Accepted;
        }

        /// <summary>The host's part: runs every raised event once, in the order raised.</summary>
        public static void ExecutePending(UIApplication app)
        {
            while (pending.Count > 0)
            {
                ExternalEvent next = pending[0];
                pending.RemoveAt(0);
                next.handler.Execute(app);
            }
        }
    }
}
