using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.SmokeExhaustSystemComm.entity
{
    /// <summary>
    /// 风口风管连接实体
    /// </summary>
    public class TuyereConnectDuctEntity
    {
        /// <summary>
        /// Starts as an empty string rather than null, so callers can append to it or test it
        /// without a null check.
        /// </summary>
        private string message = "";
        /// <summary>
        /// 距离风口距离
        /// </summary>
        private double distanceMarginTuyere = 0;

        /// <summary>
        /// 风管
        /// </summary>
        private ElementId ductId;

        /// <summary>
        /// 垂足点坐标
        /// </summary>
        private XYZ proXyz;

        /// <summary>
        /// 75度最高点垂足点坐标,如果垂足点距离风管或风口在一定范围内,则是风口到原垂足点的连线与楼板或者防火墙相交的点
        /// </summary>
        private XYZ makeBoundProXyz;

        /// <summary>
        /// 风口
        /// </summary>
        private ElementId tuyereId;

        /// <summary>
        /// 房间
        /// </summary>
        private ElementId roomId;

        /// <summary>
        /// 垂足点到风口距离
        /// </summary>
        private double distance;

        /// <summary>
        /// 垂足点到风口的距离
        /// </summary>
        private double distanceOrigin;

        /// <summary>
        /// 风口链接件
        /// </summary>
        private Autodesk.Revit.DB.Connector tuyereConnector;

        /// <summary>
        /// 风管
        /// </summary>
        public ElementId DuctId
        {
            get => ductId;
            set => ductId = value;
        }

        /// <summary>
        /// 风口
        /// </summary>
        public ElementId TuyereId
        {
            get => tuyereId;
            set => tuyereId = value;
        }

        /// <summary>
        /// 风口风管的最近距离
        /// </summary>
        public double Distance
        {
            get => distance;
            set => distance = value;
        }

        /// <summary>
        /// 如果风口在防烟分区外面,这存风口在房间的ID
        /// </summary>
        public ElementId RoomId
        {
            // Set only when the air outlet lies outside the smoke-prevention zone. Otherwise
            // expect it to be null.
            get => roomId;
            set => roomId = value;
        }

        /// <summary>
        /// 垂足点
        /// </summary>
        public XYZ ProXyz
        {
            // This is the foot of the perpendicular. MakeBoundProXyz holds the adjusted point that
            // is used when this one lies too close to the duct or air outlet.
            get => proXyz;
            set => proXyz = value;
        }

        /// <summary>
        /// 距离风口距离
        /// </summary>
        public double DistanceMarginTuyere
        {
            get => distanceMarginTuyere;
            set => distanceMarginTuyere = value;
        }

        /// <summary>
        /// 垂足和风口的距离原始值
        /// </summary>
        public double DistanceOrigin
        {
            // This is the distance before any adjustment. Distance may be set to a different
            // value, so keep both in step whenever the foot point is moved.
            get => distanceOrigin;
            set => distanceOrigin = value;
        }

        /// <summary>
        /// 穿过75度平面的坐标
        /// </summary>
        public XYZ MakeBoundProXyz
        {
            get => makeBoundProXyz;
            set => makeBoundProXyz = value;
        }

        /// <summary>
        /// 报错信息
        /// </summary>
        public string Message
        {
            get => message;
            set => message = value;
        }

        /// <summary>
        /// 风口链接件
        /// </summary>
        public Connector TuyereConnector
        {
            // This holds a live Revit Connector, so it is only valid while the document it came
            // from stays open.
            get => tuyereConnector;
            set => tuyereConnector = value;
        }
    }
}
