using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    /// <summary>
    /// 连接件工具
    /// </summary>
    public static class ConnectorUtil
    {
        /// <summary>
        /// 获取两根管线距离最近的一对端点连接件
        /// Returns [connector of mEPCurve, connector of mEPCurve2], the closest pair of end
        /// connectors; empty when either curve is null or has no end connector.
        /// </summary>
        /// <param name="mEPCurve"></param>
        /// <param name="mEPCurve2"></param>
        /// <returns></returns>
        public static List<Connector> GetMinCon(this MEPCurve mEPCurve, MEPCurve mEPCurve2)
        {
            List<Connector> result = new List<Connector>();
            if (mEPCurve == null || mEPCurve2 == null)
            {
                return result;
            }
            double minDistance = double.MaxValue;
            foreach (Connector con1 in mEPCurve.ConnectorManager.Connectors)
            {
                if (con1.ConnectorType != ConnectorType.End)
                {
                    continue;
                }
                foreach (Connector con2 in mEPCurve2.ConnectorManager.Connectors)
                {
                    if (con2.ConnectorType != ConnectorType.End)
                    {
                        continue;
                    }
                    double distance = con1.Origin.DistanceTo(con2.Origin);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        result = new List<Connector> { con1, con2 };
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取与连接件相连的另一图元的连接件
        /// Logical links (to the MEP system) are skipped; null when nothing is joined.
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        public static Connector GetConnecredCon(Connector connector)
        {
            if (connector == null || !connector.IsConnected)
            {
                return null;
            }
            foreach (Connector item in connector.AllRefs)
            {
                if (item.Owner.Id != connector.Owner.Id && IsPhysicalOrEnd(item))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 是否为物理连接件（端点或曲线连接件）
        /// False for logical and reference connectors.
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        public static bool IsPhysicalOrEnd(Connector connector)
        {
            return connector.ConnectorType == ConnectorType.End
                || connector.ConnectorType == ConnectorType.Curve
                || connector.ConnectorType == ConnectorType.Physical;
        }
    }
}
