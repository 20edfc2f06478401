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
        /// 获取两根管线距离最近的一对端点连接件：[mEPCurve的连接件, mEPCurve2的连接件]，
        /// 任一管线为null或没有端点连接件时为空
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
        /// 获取与连接件相连的另一图元的连接件（跳过与系统的逻辑连接），未连接时为null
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
        /// 是否为物理连接件（端点或曲线连接件），逻辑连接件和参照连接件为false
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
