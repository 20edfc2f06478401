/*
 * Places pipe accessories (valves, gauges, filters, meters, sensors) along the pipes that lead
 * from a hot pipe into a room. WellPInfectionHotP finds which connected end of hotPipe does not
 * lead back to wellPipe. It gathers the network beyond that end, gives every pipe in it wellPipe's
 * piping system type, and passes the pipes that start 1000 mm above their level to PlaceFaJian in
 * Auto mode. PlaceFaJian finds a door of the room, loads the families and builds type lists by
 * diameter and system classification. CreateFaJian then walks each pipe from its door-side end and
 * calls Insert for each type. The static Doc is shared by every method and must be set by
 * WellPInfectionHotP or PlaceFaJian before the others run.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.entity;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.HotRoomUtil.entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.HotRoomUtil
{
    public class HotHomeUtil
    {

        /// <summary>
        /// Shared document for all helpers; overwritten on each call to WellPInfectionHotP or
        /// PlaceFaJian, and read by CreateFaJian, Insert, GetFamilySymbolByDiameterName,
        /// GetTwoConLen and LoadSDFamily.
        /// </summary>
        private static Document Doc = null;
        /// <summary>
        /// 井塔连接采暖房间
        /// </summary>
        /// <param name="wellPipe"></param>
        public static void WellPInfectionHotP(Document document, Pipe wellPipe,Pipe hotPipe)
        {
            Doc = document;
            PipingSystemType mEPSystem = document.GetElement(wellPipe.MEPSystem.GetTypeId()) as PipingSystemType;
            // subEnd receives a connected end whose path reaches wellPipe, noEnd one whose path
            // does not; with several of either kind, the last one checked wins.
            Connector subEnd = null;
            Connector noEnd = null;
            foreach (Connector connector in hotPipe.ConnectorManager.Connectors)
            {
                if(connector.IsConnected)
                {
                    // Each connector gets a fresh visited list seeded with hotPipe, so one search
                    // cannot block the other and neither walks back through hotPipe.
                    List<ElementId> usedIds = new List<ElementId>();
                    usedIds.Add(hotPipe.Id);
                    if(LookTargetPipeId(connector, wellPipe.Id, usedIds))
                    {
                        subEnd = connector;
                    }
                    else
                    {
                        noEnd = connector;
                    }
                }
            }
            // With no connected end that fails to reach wellPipe, nothing is changed or placed.
            if(noEnd!=null)
            {
                // Seeding with hotPipe keeps the flood fill on the noEnd side; hotPipe itself
                // stays in the list, so it is also processed in the loop below.
                List<ElementId> usedIds = new List<ElementId>();
                usedIds.Add(hotPipe.Id);
                RecursiveGetPipes(noEnd,usedIds);
                Room hotRoom = null;
                List<Pipe> pipes = new List<Pipe>();
                // A single transaction covers the system type change on every pipe; PlaceFaJian
                // opens its own transactions afterwards, so it is called only once this one is
                // committed.
                using (Transaction Tran = new Transaction(Doc, "tran"))
                {
                    Tran.Start();
                    foreach (ElementId elementId in usedIds)
                    {
                        Element element = document.GetElement(elementId);
                        if (element is Pipe)
                        {
                            Pipe eachPipe = element as Pipe;
                            // The room is read from the first pipe, in usedIds order, for which
                            // GetModelData.GetHotRoomId yields a non-empty id; later pipes are not
                            // consulted.
                            if (hotRoom == null)
                            {
                                string hotIdStr = GetModelData.GetHotRoomId(eachPipe, Doc);
                                if (!string.IsNullOrEmpty(hotIdStr))
                                {
                                    ElementId hotIdelementId = new ElementId(int.Parse(hotIdStr));
                                    if (hotIdelementId != null &&hotIdelementId!=ElementId.InvalidElementId )
                                    {
                                        hotRoom = Doc.GetElement(hotIdelementId) as Room;
                                    }
                                }
                            }
                            // 系统分类、系统名称、系统缩略名、
                            eachPipe.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM).Set(wellPipe.MEPSystem.GetTypeId());
                            // Only pipes for which MepCurveCheck.IsZMepCurve returns false are
                            // candidates for accessories.
                            bool IsDz = MepCurveCheck.IsZMepCurve(eachPipe);
                            if(!IsDz)
                            {
                                // Expected height is the reference level elevation plus 1000 mm in
                                // feet; for a level at 3000 mm this is about 13.12 ft, and the
                                // pipe's start Z must lie within 0.01 ft (about 3 mm) of it.
                                double height = eachPipe.ReferenceLevel.Elevation;
                                double gd = UnitConversion.ToFoot(1000);
                                double expend = height + gd;
                                var isGZ = Math.Abs(JtElement.GetCurve(eachPipe).GetEndPoint(0).Z - expend) <= 0.01;                    
                                if (isGZ)
                                {
                                    pipes.Add(eachPipe);
                                }                        
                            }
                        }
                    }
                    Tran.Commit();
                }
                // Without a room id found on any pipe, the system types are still changed but no
                // accessories are placed.
                if(hotRoom!=null)
                {
                    PlaceFaJian(pipes,hotRoom, Doc, HotRoomDesignType.Auto);
                }
            }
        }
        /// <summary>
        /// Returns true when following connected physical or end connectors from connector reaches
        /// a pipe whose id is targetPipeId. Fittings (family instances) are passed through, but the
        /// first other pipe met ends the search with true or false. Owners already in usedIds are
        /// skipped, and the search also stops at the owners of connectors that are not connected.
        /// </summary>
        public static bool LookTargetPipeId(Connector connector ,ElementId targetPipeId,List<ElementId> usedIds)
        {
            foreach (Connector eachConnector in connector.AllRefs)
            {
                if (ConnectorUtil.IsPhysicalOrEnd(eachConnector))
                {
                    if(eachConnector.IsConnected)
                    {
                      
                        if (!usedIds.Contains(eachConnector.Owner.Id))
                        {
                            if (eachConnector.Owner is FamilyInstance)
                            {
                                FamilyInstance mEPCurve = eachConnector.Owner as FamilyInstance;
                                usedIds.Add(mEPCurve.Id);
                                // usedIds starts with one id, so at most two fittings are crossed;
                                // the third fitting brings the count to 4 and ends the search as
                                // not found.
                                if (usedIds.Count >= 4)
                                {
                                    return false;
                                }
                                foreach (Connector eachMEPCurveConnector in mEPCurve.MEPModel.ConnectorManager.Connectors)
                                {
                                    if (eachMEPCurveConnector.Id == eachConnector.Id) continue;
                                    // Only the first connector of the fitting other than the one
                                    // entered through is followed, and its result is returned at
                                    // once; other branches of a tee are not searched.
                                    return LookTargetPipeId(eachMEPCurveConnector, targetPipeId, usedIds);
                                }
                            }
                            else if (eachConnector.Owner is Pipe)
                            {
                                if (eachConnector.Owner.Id == targetPipeId)
                                {
                                    return true;
                                }
                                return false;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Depth-first flood fill that adds to usedIds the id of every pipe and fitting reachable
        /// through connected connectors from connector. Owners that are neither pipes nor family
        /// instances are not added, so they can be met again without being walked. Ids already in
        /// usedIds act as walls, which is what keeps the walk finite on loops.
        /// </summary>
        public static void RecursiveGetPipes(Connector connector, List<ElementId> usedIds)
        {
            foreach (Connector eachConnector in connector.AllRefs)
            {
                if (eachConnector.Owner == null)
                {
                    continue;
                }
                if (usedIds.Contains(eachConnector.Owner.Id))
                {
                    continue;
                }
                ConnectorSet eachConnectors=null;
                if (eachConnector.Owner is FamilyInstance)
                {
                    eachConnectors = (eachConnector.Owner as FamilyInstance).MEPModel.ConnectorManager.Connectors;
                }
                else if(eachConnector.Owner is Pipe)
                {
                     eachConnectors = (eachConnector.Owner as Pipe).ConnectorManager.Connectors;
                }
                if(eachConnectors!=null)
                {
                    // The owner is marked before recursing, so a connector leading back to it is
                    // skipped by the Contains check.
                    usedIds.Add(eachConnector.Owner.Id);
                    foreach (Connector ConnectorIndex in eachConnectors)
                    {
                        if (ConnectorIndex.Id == eachConnector.Id) continue;
                        if (ConnectorIndex.IsConnected)
                        {
                            RecursiveGetPipes(ConnectorIndex, usedIds);
                        }
                    }
                }              
            }
        }


        /// <summary>
        /// 放置阀件
        /// </summary>
        /// <param name="pipes"></param>
        /// <param name="hotRoom"></param>
        /// <param name="Doccc"></param>
        public static void PlaceFaJian(List<Pipe> pipes,Room hotRoom, Document Doccc,HotRoomDesignType hotRoomDesignType)
        {
            // Reassigned here because PlaceFaJian can be called directly, and LoadSDFamily and
            // every helper below read Doc.
            Doc = Doccc;

            // Takes the first door whose Room, ToRoom or FromRoom is hotRoom. With no such door,
            // nothing is placed.
            Element doorElement = new FilteredElementCollector(Doc).OfCategory((BuiltInCategory.OST_Doors)).OfClass(typeof(FamilyInstance)).Where(x =>
                (x as FamilyInstance).Room != null && (x as FamilyInstance).Room.Id == hotRoom.Id ||
                (x as FamilyInstance).ToRoom != null && (x as FamilyInstance).ToRoom.Id == hotRoom.Id ||
                (x as FamilyInstance).FromRoom != null && (x as FamilyInstance).FromRoom.Id == hotRoom.Id).FirstOrDefault();
            if (doorElement == null)
            {
                return;
            }
            // The door's location point picks the end of each pipe where placing starts: the end
            // nearer this point.
            XYZ doorPoint = (doorElement.Location as LocationPoint).Point;
            // Runs before the transaction below is started, because LoadSDFamily opens and commits
            // its own transaction.
            LoadSDFamily();
            using (var Tran = new Transaction(Doc, "bbbb"))
            {
                Tran.Start();
                ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.ErrorScreen.RevitWarSall.HandleError(Tran);
                FilteredElementCollector filteredElementCollector = new FilteredElementCollector(Doc);
                // Every pipe accessory type is scanned; when a family has several types, the
                // variable keeps the last one, and Insert later swaps it for the type named after
                // the pipe diameter.
                var faFamilies = filteredElementCollector.OfCategory(BuiltInCategory.OST_PipeAccessory).OfClass(typeof(FamilySymbol)).ToList();
                FamilySymbol dieFamily = null;//蝶阀，碟阀是一个概念，现阶段采暖中都是碟阀，所以使用蝶阀进行代表
                FamilySymbol zhaFamily = null;//闸阀
                FamilySymbol wenFamily = null;//温度计
                FamilySymbol yaFamily = null;//压力表
                FamilySymbol gqFamily = null;//过滤器
                FamilySymbol qiuFamily = null;//球阀
                FamilySymbol lljFamily = null;//流量计
                FamilySymbol rlbFamily = null;//热流表
                FamilySymbol ydFamily = null;//动态平衡阀
                FamilySymbol jFamily = null;//静态平衡阀
                FamilySymbol cgqFamily = null;//采暖回路的传感器
                FamilySymbol sFamily = null;//截止阀
                foreach (FamilySymbol faFamily in faFamilies)
                {
                    string nameStr = faFamily.Family.Name;
                    if (nameStr.Equals("蝶阀-DF"))
                    {
                        dieFamily = faFamily;
                        continue;
                    }
                    if (nameStr.Equals("闸阀-DF"))
                    {
                        zhaFamily = faFamily;
                        continue;
                    }
                    if (nameStr.Equals("温度计-DF"))
                    {
                        wenFamily = faFamily;
                        continue;
                    }
                    if (nameStr.Equals("压力表-DF"))
                    {
                        yaFamily = faFamily;
                        continue;
                    }
                    if (nameStr.Equals("Y型过滤器-标准-DF"))
                    {
                        gqFamily = faFamily;
                        continue;
                    }
                    if (nameStr.Equals("球阀-DF"))
                    {
                        qiuFamily = faFamily;
                        continue;
                    }
                    if (nameStr.Equals("流量计-DF"))
                    {
                        lljFamily = faFamily;
                        continue;
                    }
                    if (nameStr.Equals("热计量表-DF"))
                    {
                        rlbFamily = faFamily;
                        continue;
                    }
                    if (nameStr.Equals("动态平衡阀-DF"))
                    {
                        ydFamily = faFamily;
                        continue;
                    }
                    if (nameStr.Equals("静态平衡阀-DF"))
                    {
                        jFamily = faFamily;
                        continue;
                    }
                    if (nameStr.Equals("温度传感器-DF"))
                    {
                        cgqFamily = faFamily;
                        continue;
                    }
                    if (nameStr.Equals("截止阀-DF"))
                    {
                        sFamily = faFamily;
                        continue;
                    }
                }
                HotRoomDesignType _hotRoomDesignType = hotRoomDesignType;
                // Manual mode gives every pipe the full list. Auto mode spreads one list across
                // consecutive pipes, continuing on the next pipe where the previous one ran out of
                // length.
                if (_hotRoomDesignType == HotRoomDesignType.Manual)
                {
                    foreach (Pipe eachHotPipe in pipes)
                    {
                        Pipe pipe2 = eachHotPipe as Pipe;
                        double diam = UnitConversion.ToMm(pipe2.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble());
                        PipingSystemType mEPSystem = Doc.GetElement(pipe2.MEPSystem.GetTypeId()) as PipingSystemType;
                        MEPSystemClassification mEPSystemClassification = mEPSystem.SystemClassification;
                        List<FamilySymbol> familySymbols = new List<FamilySymbol>();
                        // The first fitting depends on diameter: the gate valve up to 80 mm, the
                        // butterfly valve above. A 65 mm supply pipe gets gate valve, thermometer,
                        // gauge, filter, filter, gauge, sensor, static balancing valve and stop
                        // valve, nine in all.
                        if (diam <= 80)
                        {
                            familySymbols.Add(zhaFamily);
                        }
                        else
                        {
                            familySymbols.Add(dieFamily);
                        }
                        familySymbols.Add(wenFamily);
                        familySymbols.Add(yaFamily);
                        familySymbols.Add(gqFamily);
                        switch (mEPSystemClassification)
                        {
                            case MEPSystemClassification.ReturnHydronic:
                                {
                                    //此时是采暖回路的分歧管位置
                                    familySymbols.Add(yaFamily);
                                    familySymbols.Add(qiuFamily);
                                    familySymbols.Add(lljFamily);
                                    familySymbols.Add(rlbFamily);
                                    familySymbols.Add(ydFamily);

                                    if (diam <= 80)
                                    {
                                        familySymbols.Add(zhaFamily);
                                    }
                                    else
                                    {
                                        familySymbols.Add(dieFamily);
                                    }
                                }
                                break;
                            case MEPSystemClassification.SupplyHydronic:
                                {
                                    //此时是采暖回路的分歧管位置
                                    familySymbols.Add(gqFamily);
                                    familySymbols.Add(yaFamily);
                                    familySymbols.Add(cgqFamily);
                                    familySymbols.Add(jFamily);
                                    familySymbols.Add(sFamily);
                                }
                                break;
                        }
                        // The return value, the count placed, is ignored here, so fittings that do
                        // not fit on this pipe are dropped.
                        CreateFaJian(familySymbols, pipe2, doorPoint);
                    }
                }
                else
                {
                    // Declared outside the loop so that fittings left over from one pipe carry on
                    // to the next.
                    List<FamilySymbol> familySymbols = new List<FamilySymbol>();
                    foreach (Pipe eachHotPipe in pipes)
                    {
                        double diam = UnitConversion.ToMm(eachHotPipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble());
                        // A new list is built only while the previous one is empty; otherwise what is
                        // left of it is placed on this pipe, until every fitting is placed.
                        if (familySymbols.Count() == 0)
                        {
                            PipingSystemType mEPSystem = Doc.GetElement(eachHotPipe.MEPSystem.GetTypeId()) as PipingSystemType;
                            MEPSystemClassification mEPSystemClassification = mEPSystem.SystemClassification;
                            if (diam <= 80)
                            {
                                familySymbols.Add(zhaFamily);
                            }
                            else
                            {
                                familySymbols.Add(dieFamily);
                            }
                            familySymbols.Add(wenFamily);
                            familySymbols.Add(yaFamily);
                            familySymbols.Add(gqFamily);
                            switch (mEPSystemClassification)
                            {
                                case MEPSystemClassification.ReturnHydronic:
                                    {
                                        //此时是采暖回路的分歧管位置
                                        familySymbols.Add(yaFamily);
                                        familySymbols.Add(qiuFamily);
                                        familySymbols.Add(lljFamily);
                                        familySymbols.Add(rlbFamily);
                                        familySymbols.Add(ydFamily);
                                        if (diam <= 80)
                                        {
                                            familySymbols.Add(zhaFamily);
                                        }
                                        else
                                        {
                                            familySymbols.Add(dieFamily);
                                        }
                                    }
                                    break;
                                case MEPSystemClassification.SupplyHydronic:
                                    {
                                        //此时是采暖回路的分歧管位置
                                        familySymbols.Add(gqFamily);
                                        familySymbols.Add(yaFamily);
                                        familySymbols.Add(cgqFamily);
                                        familySymbols.Add(jFamily);
                                        familySymbols.Add(sFamily);
                                    }
                                    break;
                            }
                            int Rc = CreateFaJian(familySymbols, eachHotPipe, doorPoint);
                            // int.MaxValue means every fitting fitted on this pipe; the loop then
                            // stops, so later pipes get nothing.
                            if (Rc == int.MaxValue)
                            {
                                break;
                            }
                            else if(Rc <= familySymbols.Count)
                            {
                                List<FamilySymbol> fa = new List<FamilySymbol>();
                                for (int i = Rc; i < familySymbols.Count; i++)
                                {
                                    fa.Add(familySymbols[i]);
                                }
                                familySymbols = fa;
                                
                            }
                        }
                        else
                        {
                            int rest = CreateFaJian(familySymbols, eachHotPipe, doorPoint);
                            if (rest == int.MaxValue)
                            {
                                break;
                            }
                            // Same trimming as above: with 6 left and rest 2, the four fittings
                            // from the one that failed onward remain. If rest is 0, the list is
                            // unchanged and the whole remainder is tried again on the next pipe.
                            familySymbols = familySymbols.Skip(rest).ToList();
                        }
                    }
                }
                Tran.Commit();
            }
        }
        /// <summary>
        /// 创建阀件
        /// </summary>
        /// <param name="pipe"></param>
        public static int CreateFaJian(List<FamilySymbol> familySymbols, Pipe pipe2, XYZ doorPoint)
        {
            MEPCurve pipe = pipe2 as MEPCurve;
            Level level = pipe.ReferenceLevel;
            double diam = UnitConversion.ToMm(pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble());
            Curve curve = JtElement.GetCurve(pipe);
            string notXstr = "X";
            // Directions within 0.1 of ±X or ±Y get that label; any other direction keeps the
            // default "X".
            if ((curve as Line).Direction.IsAlmostEqualTo(XYZ.BasisX, 0.1))
            {
                notXstr = "X";
            }
            else if ((curve as Line).Direction.IsAlmostEqualTo(-XYZ.BasisX, 0.1))
            {
                notXstr = "-X";
            }
            else if ((curve as Line).Direction.IsAlmostEqualTo(XYZ.BasisY, 0.1))
            {
                notXstr = "Y";
            }
            else if ((curve as Line).Direction.IsAlmostEqualTo(-XYZ.BasisY, 0.1))
            {
                notXstr = "-Y";
            }
            double pipeLen = curve.Length;
            XYZ pstart = curve.GetEndPoint(0);
            XYZ pend = curve.GetEndPoint(1);
            XYZ directPoint = null;
            XYZ startXyz = null;
            // Placing starts at the end nearer the door, and directPoint is the unit vector from
            // that end toward the far end.
            if (curve.GetEndPoint(0).DistanceTo(doorPoint) < curve.GetEndPoint(1).DistanceTo(doorPoint))
            {
                directPoint = curve.GetEndPoint(1).Subtract(curve.GetEndPoint(0)).Normalize();
                startXyz = curve.GetEndPoint(0);
            }
            else
            {
                directPoint = curve.GetEndPoint(0).Subtract(curve.GetEndPoint(1)).Normalize();
                startXyz = curve.GetEndPoint(1);
            }
            PipingSystemType mEPSystem = Doc.GetElement(pipe.MEPSystem.GetTypeId()) as PipingSystemType;
            MEPSystemClassification mEPSystemClassification = mEPSystem.SystemClassification;
            int index = 0;
            foreach (FamilySymbol familySymbol in familySymbols)
            {
                // startXyz and pipe are passed by ref: each successful Insert advances the start
                // point and may switch to the newly split piece, so the next fitting goes further
                // along.
                bool IsSuccess = Insert(familySymbol, diam, ref startXyz, level, notXstr, directPoint, ref pipe);
                if(!IsSuccess)
                {
                    return index;
                }
                index++;
            }
            return int.MaxValue;
        }



        /// <summary>
        /// Places one accessory of the type matching the diameter at startXyz on level, at the
        /// pipe's offset. It then moves the accessory along placeDirection and rotates it by label
        /// and family name. Every family except the thermometer is then inserted into the pipe. It
        /// returns false, with the new instance removed, when the pipe is too short or any step
        /// throws.
        /// </summary>
        public static bool Insert(FamilySymbol symbol, double diameter, ref XYZ startXyz, Level level, string pFx, XYZ placeDirection, ref MEPCurve pipe)
        {
            FamilyInstance fi = null;
            try
            {

                symbol = GetFamilySymbolByDiameterName(symbol, diameter);
                if (!symbol.IsActive)
                {
                    symbol.Activate();
                }
                fi = Doc.Create.NewFamilyInstance(startXyz, symbol, level, StructuralType.NonStructural);
                // Regeneration makes the new instance's connectors and parameters readable before
                // its length is measured.
                Doc.Regenerate();
            
                double angle = pipe.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble();
                fi.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM).Set(angle);
                // faceLen is the distance between the accessory's two piping connectors after
                // sizing them to the pipe diameter, in feet.
                double faceLen = GetTwoConLen(fi, UnitConversion.ToFoot(diameter));
                double pipeLen = JtElement.GetCurve(pipe).Length;
                double ji = UnitConversion.ToFoot(50);
                // A 50 mm gap is added to the fitting length. With faceLen 0.5 ft, ji is about
                // 0.164 ft and mThanLenth about 0.664 ft, so the pipe must be longer than that.
                double mThanLenth = faceLen + ji;
                string faName = symbol.Family.Name;
                if (pipeLen > mThanLenth)
                {

                    // The centre is moved ji plus half of mThanLenth from the start; in the
                    // example above that is about 0.164 + 0.332 = 0.496 ft along placeDirection.
                    XYZ finalStartXyz = startXyz + placeDirection * (ji + mThanLenth / 2);

                    ElementTransformUtils.MoveElement(Doc, fi.Id, finalStartXyz.Subtract(startXyz));

                    XYZ zuozhongXyz = (fi.Location as LocationPoint).Point;
                    double fuangle = 0;
                    // Rotations are 90 degrees about a vertical axis through the moved point: the
                    // thermometer on X-labelled pipes, every other listed family on Y-labelled
                    // pipes.
                    switch (faName)
                    {
                        case "温度计-DF":
                            {
                                switch (pFx)
                                {
                                    case "X":
                                    case "-X":
                                        {
                                            fuangle = UnitConversion.ToRadian(90);
                                            //计算平移的角度
                                            ElementTransformUtils.RotateElement(Doc, fi.Id, Line.CreateBound(finalStartXyz, new XYZ(finalStartXyz.X, finalStartXyz.Y, finalStartXyz.Z + 1)), fuangle);
                                        }
                                        break;

                                }
                            }
                            break;
                        case "压力表-DF":
                        case "Y型过滤器-标准-DF":
                        case "球阀-DF":
                        case "动态平衡阀-DF":
                        case "流量计-DF":
                        case "热计量表-DF":
                        case "静态平衡阀-DF":
                        case "截止阀-DF":
                        case "蝶阀-DF":
                        case "闸阀-DF":
                        case "温度传感器-DF":
                            {
                                //都是旋转问题
                                switch (pFx)
                                {
                                    case "Y":
                                    case "-Y":

                                        {
                                            fuangle = UnitConversion.ToRadian(90);
                                            //计算平移的角度
                                            ElementTransformUtils.RotateElement(Doc, fi.Id, Line.CreateBound(finalStartXyz, new XYZ(finalStartXyz.X, finalStartXyz.Y, finalStartXyz.Z + 1)), fuangle);
                                        }
                                        break;

                                }
                            }
                            break;

                    }


                    // 在MEP曲线中间位置插入水阀
                    if (!faName.Equals("温度计-DF"))
                    {
                        // The accessory is inserted into the pipe, and the returned pipe piece is
                        // newPip.
                        var newPip= PipeUtils.InsertHPipeValve(pipe, Doc, fi, true);
                        startXyz = JtElement.GetCurve(newPip).GetEndPoint(0); 
                        // If placeDirection agrees with the axis label, later fittings go on
                        // newPip from its first end. Otherwise they stay on the current pipe,
                        // starting from its second end.
                        switch (pFx)
                        {
                            case "X":
                                if (placeDirection.IsAlmostEqualTo(XYZ.BasisX, 0.1))
                                {
                                    pipe = newPip;
                                }
                                else
                                {
                                    startXyz = JtElement.GetCurve(pipe).GetEndPoint(1);
                                }
                                break;
                            case "-X":
                                if (placeDirection.IsAlmostEqualTo(-XYZ.BasisX, 0.1))
                                {
                                    pipe = newPip;
                                }
                                else
                                {
                                    startXyz = JtElement.GetCurve(pipe).GetEndPoint(1);
                                }
                                break;
                            case "Y":
                                if (placeDirection.IsAlmostEqualTo(XYZ.BasisY, 0.1))
                                {
                                    pipe = newPip;
                                }
                                else
                                {
                                    startXyz = JtElement.GetCurve(pipe).GetEndPoint(1);
                                }
                                break;
                            case "-Y":
                                if (placeDirection.IsAlmostEqualTo(-XYZ.BasisY, 0.1))
                                {
                                    pipe = newPip;
                                }
                                else
                                {
                                    startXyz = JtElement.GetCurve(pipe).GetEndPoint(1);
                                }
                                break;
                        }

                    }
                    else
                    {
                        // The thermometer is not inserted into the pipe, so the pipe is not split;
                        // the next start is simply ji beyond the thermometer's centre.
                        startXyz = finalStartXyz + placeDirection * ji;
                    }
                    return true;
                }
                else
                {
                    // The integer division by zero throws DivideByZeroException, which the catch
                    // below handles by deleting the placed instance and returning false.
                    if (fi != null)
                    {
                        int a = 0;
                        int b = 2 / a;
                    }
                    return false;
                }
            }
            catch (Exception)
            {
                // Any failure, including type lookup or duplication, deletes the instance if one
                // was created, so a failed fitting leaves nothing behind in the transaction.
                if (fi != null)
                {
                    Doc.Delete(fi.Id);
                }
                return false;
            }
        }

        /// <summary>
        /// 使用直径名称获取对应族类型
        /// </summary>
        /// <param name="familySymbol"></param>
        /// <param name="diameter"></param>
        /// <returns></returns>
        public static FamilySymbol GetFamilySymbolByDiameterName(FamilySymbol familySymbol, double diameter)
        {
            if (familySymbol.Name.Equals(diameter.ToString()))
            {
                if (!familySymbol.IsActive)
                {
                    familySymbol.Activate();
                }
                return familySymbol;
            }
            ISet<ElementId> elementIds = familySymbol.Family.GetFamilySymbolIds();
            foreach (ElementId elementId in elementIds)
            {
                Element fse = Doc.GetElement(elementId);
                if (fse.Name.Equals(diameter.ToString()))
                {
                    return fse as FamilySymbol;
                }
            }
            FamilySymbol selectFamilySymbol = Doc.GetElement(elementIds.FirstOrDefault()) as FamilySymbol;
            //复制类型
            FamilySymbol newFamilySymbol = selectFamilySymbol.Duplicate(diameter.ToString()) as FamilySymbol;
            if (!newFamilySymbol.IsActive)
            {
                newFamilySymbol.Activate();
            }
            return newFamilySymbol;
        }

        /// <summary>
        /// 获取两个相联通的连接件的距离
        /// </summary>
        /// <param name="familyInstance"></param>
        /// <returns></returns>
        public static double GetTwoConLen(FamilyInstance familyInstance, double diameter)
        {
            List<Connector> Cons = new List<Connector>();
            bool success;
            switch (familyInstance.Symbol.Family.Name)
            {
                case "闸阀-DF":
                case "动态平衡阀-DF":
                case "截止阀-DF":
                    {
                        success = familyInstance.Symbol.LookupParameter("公称半径") != null && familyInstance.Symbol.LookupParameter("公称半径").Set(diameter / 2);
                        foreach (Connector connector in familyInstance.MEPModel.ConnectorManager.Connectors)
                        {
                            if (connector.Domain == Domain.DomainPiping)
                            {
                                Cons.Add(connector);
                            }
                        }
                    }
                    break;
                default:
                    {
                        foreach (Connector connector in familyInstance.MEPModel.ConnectorManager.Connectors)
                        {
                            if (connector.Domain == Domain.DomainPiping)
                            {
                                try
                                {
                                    connector.Radius = diameter / 2.0;
                                    Doc.Regenerate();
                                }
                                catch (Exception)
                                {
                                }
                                Cons.Add(connector);
                            }
                        }
                    }
                    break;
            }

            // Two connectors give the distance between their origins; more than two count as 0.2 m
            // (0.2 / 0.3048 ft); fewer give 0, leaving only the 50 mm gap in Insert's length
            // check.
            if (Cons.Count == 2)
            {
                return Cons[0].Origin.DistanceTo(Cons[1].Origin);
            }
            else if (Cons.Count > 2)
            {
                return 0.2 / 0.3048;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 如果没有加载族库，那就先加载
        /// </summary>
        public static void LoadSDFamily()
        {
            try
            {
                using (Transaction Tran = new Transaction(Doc, "sdsd"))
                {
                    Tran.Start();
                    ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common.ErrorScreen.RevitWarSall.HandleError(Tran);

                    string filePath = HVACCommonPath.ProgramPath + "\\FamilyLib\\Heatingequipment\\18\\";
                    DirectoryInfo directoryInfo = new DirectoryInfo(filePath);//源文件目录

                    FileInfo[] fi = directoryInfo.GetFiles("*.rfa");
                    if (fi != null && fi.Count() > 0)
                    {
                        foreach (FileInfo f in fi)
                        {
                            Doc.LoadFamily(filePath + f.Name);
                        }
                    }
                    Tran.Commit();
                }
            }
            catch (Exception)
            {

            }

        }

        private enum RunningStatus
        {
            InService = 0,
            AfterRunning = 1,
        }

    }
}
