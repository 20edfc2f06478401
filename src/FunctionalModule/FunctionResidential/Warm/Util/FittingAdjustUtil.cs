/*
 * Lets the user pick one element through DuctTreeFilter and, treating it as a tee family instance,
 * turns it by very nearly half a turn about an axis through its location point while keeping its
 * attached ducts connected. Start runs the pick and wraps FlipTee in one transaction. FlipTee
 * detaches every neighbor connector and records it in a FittingAdjustUtilEntity, then rotates the
 * tee, regenerates, and reattaches each recorded neighbor to the nearest free tee connector. The
 * document, UI document and application are captured once in the constructor and shared by both
 * methods.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Util.entity;
using System;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Util
{
    public class FittingAdjustUtil
    {
        /// <summary>
        /// 当前文档
        /// </summary>
        private Document Doc;
        /// <summary>
        /// UI文档
        /// </summary>
        private UIDocument UIDoc;
        /// <summary>
        /// UI程序
        /// </summary>
        private UIApplication UIApp;
        /// <summary>
        /// 外部命令数据对象
        /// </summary>
        private Autodesk.Revit.UI.ExternalCommandData commandData;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FittingAdjustUtil(Autodesk.Revit.UI.ExternalCommandData commandData)
        {
            // The active UI document is read once here, so later calls work on the document that
            // was active at construction; with no active document the following lines throw a
            // NullReferenceException.
            this.commandData = commandData;
            this.UIApp = commandData.Application;
            this.UIDoc = UIApp.ActiveUIDocument;
            this.Doc = UIDoc.Document;
        }

        public void Start()
        {
            // Any exception ends the command silently, including the one PickObject raises when
            // the user cancels; because the transaction sits in a using block, a throw inside
            // FlipTee disposes it uncommitted and Revit rolls back the partial disconnect and
            // rotation.
            try
            {
                Reference reference = UIDoc.Selection.PickObject(ObjectType.Element, new DuctTreeFilter(), "请选择需要翻转的风管三通");
                // The as cast yields null if the picked element is not a FamilyInstance; FlipTee
                // then throws on its first line and the catch ends the command.
                FamilyInstance teeInstance = Doc.GetElement(reference) as FamilyInstance ;
                using (Transaction tran = new Transaction(Doc,"rotate"))
                {
                    tran.Start();
                    FlipTee(teeInstance);
                    tran.Commit();
                }
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Must run inside an open transaction, since it disconnects, rotates, regenerates and
        /// reconnects; the instance needs a LocationPoint and an MEPModel with connectors.
        /// </summary>
        public void FlipTee(FamilyInstance teeInstance)
        {
            XYZ handlePoint = (teeInstance.Location as LocationPoint).Point;

            // Holds one record per tee connector in the order ConnectorManager yields them; free
            // connectors are kept too, so the count test below sees every tee connector.
            List<FittingAdjustUtilEntity> connectorMessages = new List<FittingAdjustUtilEntity>();
            foreach (Connector connector in teeInstance.MEPModel.ConnectorManager.Connectors)
            {
                FittingAdjustUtilEntity fittingAdjustClass = new FittingAdjustUtilEntity();
                if(connector.IsConnected)
                {
                    // Refs owned by the tee itself are skipped; every other ref is disconnected,
                    // and if there are several, the last one overwrites the record.
                    foreach (Connector innerConnector in connector.AllRefs)
                    {
                        if(innerConnector.Owner.Id.IntegerValue ==teeInstance.Id.IntegerValue)
                        {
                            continue;
                        }
                        fittingAdjustClass.Connector = innerConnector;
                        fittingAdjustClass.ElementId = innerConnector.Owner.Id;
                        innerConnector.DisconnectFrom(connector);
                    }
                }
                fittingAdjustClass.TeeConnector = connector;
                connectorMessages.Add(fittingAdjustClass);
            }

            // Only a three-connector fitting is rotated; with any other count the method returns
            // after the disconnect loop.
            if (connectorMessages.Count == 3)
            {
                FittingAdjustUtilEntity first = null;
                FittingAdjustUtilEntity second = null;
                FittingAdjustUtilEntity third = null;


                // Finds the two tee connectors whose origins are farthest apart; e.g. origins
                // (0,0,0), (4,0,0) and (2,1,0) give distances 4, √5 and √5, so first and second
                // are the first two. The strict comparison keeps the earliest pair on a tie.
                double indexDis = double.MinValue;
                for (int i = 0; i < connectorMessages.Count; i++)
                {
                    for (int j = i + 1; j < connectorMessages.Count; j++)
                    {
                        double tempdis = connectorMessages[i].TeeConnector.Origin.DistanceTo(connectorMessages[j].TeeConnector.Origin);
                        if (tempdis > indexDis)
                        {
                            indexDis = tempdis;
                            first = connectorMessages[i];
                            second = connectorMessages[j];
                        }

                    }
                }
                XYZ diretion =null; 

                // Tests whether the farthest pair points straight up or down within a tolerance of
                // 0.1; such a vertical pair gets an offset built with BasisY as reference, any
                // other with BasisZ.
                if (second.TeeConnector.Origin.Subtract(first.TeeConnector.Origin).Normalize().IsAlmostEqualTo(XYZ.BasisZ, 0.1) ||
                    second.TeeConnector.Origin.Subtract(first.TeeConnector.Origin).Normalize().IsAlmostEqualTo(-XYZ.BasisZ, 0.1))
                {
                    Line line = Line.CreateBound(first.TeeConnector.Origin, second.TeeConnector.Origin);
                    XYZ midpoint = line.Evaluate(0.5, true);
                    XYZ projectiveMidPoint = line.CreateOffset(1, XYZ.BasisY).Project(midpoint).XYZPoint;



                   diretion = (projectiveMidPoint - midpoint).Normalize();
                }
                else
                {
                    // The far end is moved to the first end's Z so the line is horizontal;
                    // offsetting it with BasisZ as reference then gives a horizontal direction
                    // perpendicular to the pair in plan, even when the pair slopes.
                    XYZ projectiveMidPoint = new XYZ(second.TeeConnector.Origin.X, second.TeeConnector.Origin.Y, first.TeeConnector.Origin.Z);

                    Line line = Line.CreateBound(first.TeeConnector.Origin, projectiveMidPoint);
                    XYZ midpoint = line.Evaluate(0.5, true);
                    XYZ projectiveMidPoint1 = line.CreateOffset(1, XYZ.BasisZ).Project(midpoint).XYZPoint;



                     diretion = (projectiveMidPoint1 - midpoint).Normalize();
                }

 

                // The axis runs 1 foot from the location point along the chosen direction; the
                // non-zero length keeps CreateBound from rejecting it.
                XYZ targetPoint = handlePoint + diretion * 1;
                   Line axis = Line.CreateBound(handlePoint, targetPoint);
              // RotateElement takes radians, so this value turns the tee by very nearly half a
              // turn about the axis.
              double dAngle=3.1415940000000004;

                ElementTransformUtils.RotateElement(Doc, teeInstance.Id, axis, dAngle);

                // Regenerate brings connector origins to their rotated positions; without it the
                // nearest-connector search below would measure against the old origins.
                Doc.Regenerate();

                foreach (FittingAdjustUtilEntity item in connectorMessages)
                {
                    // Only records that had a neighbor are reattached; ElementId stays null for
                    // connectors that were free before the flip.
                    if (item.ElementId != null)
                    {
                         

                        double minDis = double.MaxValue;
                        Connector minCon = null;
                        // Picks the nearest tee connector that is still free; once ConnectTo links
                        // one, IsConnected skips it for later records.
                        foreach (Connector InstanceCon in teeInstance.MEPModel.ConnectorManager.Connectors)
                        {
                            if(!InstanceCon.IsConnected)
                            {
                                double tempdis = InstanceCon.Origin.DistanceTo(item.Connector.Origin);
                                if (tempdis < minDis)
                                {
                                    minDis = tempdis;
                                    minCon = InstanceCon;
                                }
                            }
                        }
                        if(minCon !=null)
                        item.Connector.ConnectTo(minCon);

                    }
                }
              // The two 1-foot moves cancel, so the tee ends at its rotated position with no net
              // displacement.
              ElementTransformUtils.MoveElement(Doc, teeInstance.Id, XYZ.BasisZ * 1);
              ElementTransformUtils.MoveElement(Doc, teeInstance.Id, -XYZ.BasisZ * 1);
            }
            
        }
    }
}
