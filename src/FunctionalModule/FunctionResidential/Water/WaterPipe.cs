/*
 * Builds and joins Revit plumbing pipes, and answers small queries about pipe systems, pipe types,
 * connectors and which pipes cross a line. Each creating method wraps its edits in a
 * SubTransaction, so the caller must already have a Transaction running on the document. The
 * Create* methods make a pipe with Pipe.Create and set its diameter through
 * UpdateMepCurveDiameter. They then hand the new pipe and an existing one to CreateElbowInstance
 * or CreateTeeInstance, which call MEPCurveLinkUtils to place the fitting. Errors are caught and
 * written into two out StringBuilders, one with technical detail and one with a short Chinese
 * message for the user, instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water {
    /// <summary>
    /// 自研water.管道.
    /// </summary>
    public static class WaterPipe {
        #region 管道连接族生成
        /// <summary>
        /// 根据构件连接件创建第一段管道.
        /// </summary>
        /// <param name="Doc">doc.</param>
        /// <param name="mEPSystemType">系统类型.</param>
        /// <param name="mEPCurveType">管道类型.</param>
        /// <param name="level">标高.</param>
        /// <param name="memberCon">构件连接件.</param>
        /// <param name="endPoint">管道终点.</param>
        /// <param name="cathMessage">.</param>
        /// <param name="userMessage">.</param>
        /// <returns></returns>
        public static Pipe CreateFirstPipeByConnector(Document Doc, MEPSystemType mEPSystemType, MEPCurveType mEPCurveType, Level level, Connector memberCon, XYZ endPoint, out StringBuilder cathMessage, out StringBuilder userMessage) {
            // Both builders are always new and empty, so callers can read a non-zero Length as
            // "something failed".
            cathMessage = new StringBuilder();
            userMessage = new StringBuilder();
            Pipe pip = null;
            // A SubTransaction can only start inside an open Transaction, so every caller of this
            // method must already have one running.
            using (SubTransaction bim360STran = new SubTransaction(Doc)) {
                bim360STran.Start();
                // The member connector's origin is used as the pipe's start point, so one of the
                // new pipe's ends sits exactly on that connector.
                XYZ upOrDown = memberCon.Origin;
                try {
                    pip = Pipe.Create(Doc, mEPSystemType.Id, mEPCurveType.Id, level.Id, upOrDown, endPoint);
                    // The diameter comes from the connector, so the pipe matches the member's
                    // opening; a connector radius of 0.05 (internal feet) gives a diameter of 0.1.
                    pip.UpdateMepCurveDiameter(memberCon.Radius * 2.0);
                } catch (Exception ex) {
                    userMessage.AddLine("管道创建失败");
                    cathMessage.AddLine(ex.ExceptionMessage());
                }
                // An empty detail builder means Pipe.Create returned without throwing, so pip is
                // set before it is used to find a connector.
                if (cathMessage.Length == 0) {
                    try {
                        // The pipe end nearest the start point is the end placed on memberCon, and
                        // only that end is connected.
                        Connector firstConnect = GetNearPointCon(pip, upOrDown);
                        firstConnect.ConnectTo(memberCon);
                    } catch (Exception ex) {
                        userMessage.AddLine("构件和管道连接失败");
                        cathMessage.AddLine(ex.ExceptionMessage());
                    }
                }
                // The commit runs whether or not the steps above failed, so a pipe that was
                // created but could not be connected stays in the model.
                bim360STran.Commit();
            }
            // The result is null when Pipe.Create threw.
            return pip;
        }

        /// <summary>
        /// 创建弯头.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="mEPSystemType">管道系统类型.</param>
        /// <param name="mEPCurveType">管道类型.</param>
        /// <param name="level">标高.</param>
        /// <param name="pipeStPoint">起始点.</param>
        /// <param name="pipeEndPoint">终点.</param>
        /// <param name="basePipe">另一根管道.</param>
        /// <param name="diameter">管径.</param>
        /// <param name="cathMessage">控制台输出详细报错.</param>
        /// <param name="userMessage">提示用户报错信息.</param>
        /// <returns></returns>
        public static Pipe CreatePipeElbow(Document doc, MEPSystemType mEPSystemType, MEPCurveType mEPCurveType, Level level, XYZ pipeStPoint, XYZ pipeEndPoint, Pipe basePipe, double diameter,
            out StringBuilder cathMessage, out StringBuilder userMessage) {
            cathMessage = new StringBuilder();
            userMessage = new StringBuilder();
            Pipe newMep = null;
            using (SubTransaction bim360STran = new SubTransaction(doc)) {
                bim360STran.Start();
                try {
                    // 创建管道
                    newMep = Pipe.Create(doc, mEPSystemType.Id, mEPCurveType.Id, level.Id, pipeStPoint, pipeEndPoint);
                    // The diameter is set only after the pipe exists, because it is written as a
                    // parameter on the new element.
                    newMep.UpdateMepCurveDiameter(diameter);
                } catch (Exception ex) {
                    userMessage.AddLine("管道创建失败");
                    cathMessage.AddLine(ex.ExceptionMessage());
                }
                // The elbow is attempted only when the new pipe was created, since
                // CreateElbowInstance needs both pipes.
                if (cathMessage.Length == 0) {
                    FamilyInstance elbow = CreateElbowInstance(doc, basePipe, newMep, out StringBuilder cathMessage1, out StringBuilder userMessage1);
                    // The elbow method always returns fresh builders, so its messages are added to
                    // this method's only when its detail text is not empty.
                    if (cathMessage1.Length > 0) {
                        userMessage.AddLine(userMessage1);
                        cathMessage.AddLine(cathMessage1);
                    }
                }
                // The commit runs even when the elbow failed, so the new pipe is kept without a
                // fitting.
                bim360STran.Commit();
            }
            return newMep;
        }
        /// <summary>
        /// 创建三通.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="mEPSystemType">系统类型.</param>
        /// <param name="mEPCurveType">管道类型.</param>
        /// <param name="level">标高.</param>
        /// <param name="pipeStPoint">起始点.</param>
        /// <param name="pipeEndPoint">终点.</param>
        /// <param name="basePipe">另一根管道.</param>
        /// <param name="diameter">管径</param>
        /// <param name="cathMessage">控制台输出详细报错.</param>
        /// <param name="userMessage">提示用户报错信息.</param>
        /// <param name="mainOrbrance">新创建的管道作为副管.</param>
        /// <returns></returns>
        public static Pipe CreatePipeTee(Document doc, MEPSystemType mEPSystemType, MEPCurveType mEPCurveType, Level level, XYZ pipeStPoint, XYZ pipeEndPoint, Pipe basePipe, double diameter,
           out StringBuilder cathMessage, out StringBuilder userMessage, bool mainOrbrance = true) {
            cathMessage = new StringBuilder();
            userMessage = new StringBuilder();
            Pipe newMep = null;
            using (SubTransaction bim360STran = new SubTransaction(doc)) {
                bim360STran.Start();
                try {
                    // 创建管道
                    newMep = Pipe.Create(doc, mEPSystemType.Id, mEPCurveType.Id, level.Id, pipeStPoint, pipeEndPoint);
                    newMep.UpdateMepCurveDiameter(diameter);
                } catch (Exception ex) {
                    userMessage.AddLine("管道创建失败");
                    cathMessage.AddLine(ex.ExceptionMessage());
                }
                // The tee is attempted only after the pipe was created.
                if (cathMessage.Length == 0) {
                    StringBuilder cathMessage1 = null, userMessage1 = null;
                    MEPCurve curve = null;
                    // With mainOrbrance true, basePipe goes in the first slot and newMep in the
                    // second; false swaps them. In both cases the third curve passed is null.
                    if (mainOrbrance) { FamilyInstance tee = CreateTeeInstance(doc, basePipe, newMep, curve, out cathMessage1, out userMessage1); } else { FamilyInstance tee = CreateTeeInstance(doc, newMep, basePipe, curve, out cathMessage1, out userMessage1); }
                    // CreateTeeInstance always assigns both out builders, so cathMessage1 is not
                    // null here.
                    if (cathMessage1.Length > 0) {
                        userMessage.AddLine(userMessage1);
                        cathMessage.AddLine(cathMessage1);
                    }

                    // Commit is reached only inside the success branch; if Pipe.Create threw, the
                    // started SubTransaction is disposed without a commit and Revit rolls it back.
                    bim360STran.Commit();
                }
            }
            return newMep;
        }

        /// <summary>
        /// 创建三通应用示例.
        /// </summary>
        /// <returns></returns>
        public static FamilyInstance CreateTeeInstance(Document doc, MEPCurve mEP1, MEPCurve mEP2, MEPCurve mEP3, out StringBuilder cathMessage, out StringBuilder userMessage) {
            cathMessage = new StringBuilder();
            userMessage = new StringBuilder();
            FamilyInstance teeInstance = null;
            // Copied into locals because MEPCurveLinkUtils.NewTeeFitting takes the first and third
            // curves by ref and may replace them. Whatever it writes back stays in these locals
            // and is not passed to the caller.
            MEPCurve pipeStrecth = mEP1;
            MEPCurve mainMEPCurve1 = mEP3;
            try {
                using (SubTransaction bim360STran = new SubTransaction(doc)) {
                    bim360STran.Start();
                    // The try sits outside the using block, so a throw disposes the SubTransaction
                    // without committing, and the exception becomes a user message and a detail
                    // message.
                    teeInstance = MEPCurveLinkUtils.NewTeeFitting(doc, ref pipeStrecth, mEP2, ref mainMEPCurve1);
                    bim360STran.Commit();
                }
            } catch (Exception ex) {
                userMessage.AddLine("三通创建失败");
                cathMessage.AddLine(ex.ExceptionMessage());
            }
            return teeInstance;
        }
        /// <summary>
        /// 创建弯头应用示例.
        /// </summary>
        /// <returns></returns>
        public static FamilyInstance CreateElbowInstance(Document doc, MEPCurve mEP1, MEPCurve mEP2, out StringBuilder cathMessage, out StringBuilder userMessage) {
            cathMessage = new StringBuilder();
            userMessage = new StringBuilder();
            FamilyInstance elbowIns = null;
            try {
                using (SubTransaction bim360STran = new SubTransaction(doc)) {
                    bim360STran.Start();
                    // As with the tee, a failure here rolls back the elbow's SubTransaction and is
                    // reported only through the out builders.
                    elbowIns = MEPCurveLinkUtils.NewElbowFitting(doc, mEP1, mEP2);
                    bim360STran.Commit();
                }
            } catch (Exception ex) {
                userMessage.AddLine("弯头创建失败");
                cathMessage.AddLine(ex.ExceptionMessage());
            }
            return elbowIns;
        }
        #endregion

        #region 管道属性操作
        /// <summary>
        /// 设置管径.
        /// </summary>
        /// <param name="mEPCurve">管道.</param>
        /// <param name="diameter">直径.</param>
        public static void UpdateMepCurveDiameter(this MEPCurve mEPCurve, double diameter) {
            // Writes the built-in pipe diameter parameter in Revit internal units (feet), so this
            // needs an open transaction. It is typed on MEPCurve but always uses the pipe diameter
            // parameter.
            mEPCurve.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(diameter);
        }

        #endregion

        #region 管道连接族查询

        /// <summary>
        /// 根据构件找到最近的连接.
        /// </summary>
        /// <param name="element">连接对象.</param>
        /// <param name="point">构建Xyz.</param>
        /// <returns></returns>
        public static Connector GetNearPointCon(Element element, XYZ point) {
            Connector connector = null;
            ConnectorSet cons;
            // Family instances expose connectors through their MEPModel, and curves such as pipes
            // through their own ConnectorManager. Any other element gives null.
            if (element is FamilyInstance) {
                cons = (element as FamilyInstance).MEPModel.ConnectorManager.Connectors;
            } else if (element is MEPCurve) {
                cons = (element as MEPCurve).ConnectorManager.Connectors;
            } else {
                return null;
            }
            // The search starts at double.MaxValue so the first connector always wins the first
            // comparison. An empty set returns null.
            double distance = double.MaxValue;
            foreach (Connector con in cons) {
                double dis = con.Origin.DistanceTo(point);
                // Strict less-than keeps the first connector on a tie; for a pipe whose two ends
                // are equally far from the point, the one enumerated first is returned.
                if (dis < distance) {
                    distance = dis;
                    connector = con;
                }
            }
            return connector;
        }
        #endregion

        #region 管道系统
        /// <summary>
        /// 得到mepCurve关联的MEP系统类型.
        /// </summary>
        /// <param name="mEPCurve">mep管道.</param>
        /// <param name="Doc">doc.</param>
        /// <returns></returns>
        public static MEPSystemType GetMepSystemType(this MEPCurve mEPCurve, Document Doc) {
            MEPSystemType MEPSystemType = null;
            // Reads the pipe's system, then loads that system's type element from the document.
            MEPSystemType = Doc.GetElement(mEPCurve.MEPSystem.GetTypeId()) as MEPSystemType;
            return MEPSystemType;
        }

        /// <summary>
        /// 根据类名称获取系统类型.
        /// </summary>
        /// <param name="Doc">doc</param>
        /// <param name="familyName">类型名称</param>
        /// <returns></returns>
        public static MEPSystemType GetMepSystemTypeByName(Document Doc, string familyName) {
            MEPSystemType MEPSystemType = null;
            // Matches on the system classification parameter text, not on the type name, and keeps
            // types whose classification contains familyName as a substring.
            List<MEPSystemType> mEPSystemTypes = new FilteredElementCollector(Doc).OfClass(typeof(MEPSystemType)).Cast<MEPSystemType>().Where(x => x.get_Parameter(BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM).AsString().Contains(familyName)).ToList();
            if (mEPSystemTypes.Count > 0) {
                // When several types match, the first one the collector returns is used; null when
                // none match.
                MEPSystemType = mEPSystemTypes.FirstOrDefault();
            }
            return MEPSystemType;
        }

        /// <summary>
        /// 得到mepCurve关联的MEP系统缩写.
        /// </summary>
        /// <param name="mEPCurve">mep管道.</param>
        /// <param name="Doc">doc.</param>
        /// <returns></returns>
        public static string GetMepSystemAbbreviate(this MEPCurve mEPCurve, Document Doc) {
            string systemName = "";
            // Same lookup as GetMepSystemType, returning only the type's Abbreviation.
            systemName = (Doc.GetElement(mEPCurve.MEPSystem.GetTypeId()) as MEPSystemType).Abbreviation;
            return systemName;
        }

        /// <summary>
        /// 得到mepCurve关联的MEP系统名称.
        /// </summary>
        /// <param name="mEPCurve">mep管道.</param>
        /// <param name="Doc">doc.</param>
        /// <returns></returns>
        public static string GetMepSystemName(this MEPCurve mEPCurve, Document Doc) {
            string systemName = "";
            // Same lookup again, returning the system type's Name.
            systemName = (Doc.GetElement(mEPCurve.MEPSystem.GetTypeId()) as MEPSystemType).Name;
            return systemName;
        }
        #endregion

        #region 管道类型

        /// <summary>
        ///  得到mepCurve关联的管道类型.
        /// </summary>
        /// <param name="mEPCurve">mep管道.</param>
        /// <param name="Doc">doc.</param>
        /// <returns></returns>
        public static MEPCurveType GetMEPCurveType(this MEPCurve mEPCurve, Document Doc) {
            MEPCurveType MEPSystemType = null;
            // Loads the pipe's own element type, such as the pipe type, not the system type.
            MEPSystemType = Doc.GetElement(mEPCurve.GetTypeId()) as MEPCurveType;

            return MEPSystemType;
        }

        /// <summary>
        /// 根据类型名称获取管道类型.
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="familyName">管道类型</param>
        /// <param name="name">管道类型族「可以不输入.</param>
        /// <returns></returns>
        public static MEPCurveType GetMEPCurveTypeByName(Document Doc, string familyName, string name = "") {
            MEPCurveType MEPCurveType = null;
            // The first filter is a substring match on the family name of each curve type in the
            // document.
            List<MEPCurveType> mEPCurveTypes = new FilteredElementCollector(Doc).OfClass(typeof(MEPCurveType)).Cast<MEPCurveType>().Where(x => x.FamilyName.Contains(familyName)).ToList();
            if (mEPCurveTypes.Count > 0) {
                // When no type name is given, the first family match is returned; otherwise the
                // list is narrowed by a substring match on the type name.
                if (name == "") {
                    MEPCurveType = mEPCurveTypes.FirstOrDefault();
                } else {
                    mEPCurveTypes = mEPCurveTypes.Where(x => x.Name.Contains(name)).ToList();
                    if (mEPCurveTypes.Count > 0) {
                        MEPCurveType = mEPCurveTypes.FirstOrDefault();
                    }
                }
            }
            return MEPCurveType;
        }
        #endregion

        #region 管道连接

        /// <summary>
        /// 移动管道连接方位(一端)（打断管道使用）.
        /// </summary>
        /// <param name="mEPCurve">管道.</param>
        /// <param name="needMovePoint">以前的坐标点.</param>
        /// <param name="movePoint">当前坐标点.</param>
        public static void MovePipeCon(this MEPCurve mEPCurve, XYZ needMovePoint, XYZ movePoint) {
            foreach (Connector con in mEPCurve.ConnectorManager.Connectors) {
                // Only the first connector within 0.001 (internal feet) of the old point is moved.
                // Moving a pipe end connector's origin moves that end of the pipe; if no connector
                // matches, nothing changes.
                if (con.Origin.IsEqual(needMovePoint, 0.001)) {
                    con.Origin = movePoint;
                    break;
                }
            }
        }
        #endregion

        #region 管道打断

        /// <summary>
        /// 管道，房间边框穿过的管道.
        /// </summary>
        /// <param name="currentMEPCurves"></param>
        /// <param name="Doc"></param>
        /// <param name="line">房间边框基线.</param>
        /// <returns>穿过的管道</returns>
        public static Pipe GetInterPipe(this List<Pipe> currentMEPCurves, Document Doc, Line line) {
            Pipe interPipe = null;
            // Pipes whose Id is invalid or no longer resolves in the document are skipped, as are
            // pipes whose Id lookup throws.
            foreach (Element mepPip in currentMEPCurves) {
                try {
                    ElementId elementId = mepPip.Id;
                    if (elementId == null || elementId == ElementId.InvalidElementId || elementId != null && Doc.GetElement(elementId) == null)// 无效连接
                        continue;
                } catch (Exception) {
                    continue;
                }
                Line lineCur = ((mepPip as MEPCurve).Location as LocationCurve).Curve as Line;
                // Pipes running almost vertically (|direction Z| of 0.99 or more) are skipped,
                // because a plan line cannot cross them in the way tested here.
                if (Math.Abs(lineCur.Direction.Z) <= 1 && Math.Abs(lineCur.Direction.Z) >= 0.99) continue;
                // The boundary line is rebuilt at the height JtCurve.GetEvaluate gives for the
                // pipe's curve, so the two lines are compared in the same plane.
                XYZ stPoint = new XYZ(line.GetEndPoint(0).X, line.GetEndPoint(0).Y, JtCurve.GetEvaluate(lineCur).Z);
                XYZ endPoint = new XYZ(line.GetEndPoint(1).X, line.GetEndPoint(1).Y, JtCurve.GetEvaluate(lineCur).Z);
                Curve line1 = Line.CreateBound(stPoint, endPoint);
                // Overlap is the one result treated as a crossing; the first pipe that gives it is
                // returned, and null means no pipe crossed.
                SetComparisonResult res = lineCur.Intersect(line1);
                if (res == SetComparisonResult.Overlap) { //这种情况是管道穿过直线
                    interPipe = mepPip as Pipe;
                    break;
                }
            }
            return interPipe;
        }

        /// <summary>
        /// 管道是否穿过某些管道.
        /// </summary>
        /// <param name="pipes">管道.</param>
        /// <param name="basePipe">基管.</param>
        /// <param name="Doc">doc.</param>
        /// <returns></returns>
        public static bool IsIncludePipe(this Pipe basePipe, List<Pipe> pipes, Document Doc) {
            bool isInclude = false;
            foreach (Pipe pipeW in pipes) {
                // Pipes that fail the IsValid check are skipped before their Id is compared.
                bool isvalid = pipeW.IsValid(Doc);
                if (!isvalid) continue;
                // The match is by ElementId, so a different object for the same element still
                // counts.
                if (pipeW.Id == basePipe.Id) {
                    isInclude = true;
                    break;
                }
            }
            return isInclude;
        }

        /// <summary>
        /// 根据多根管道创建三通，如果压平后只能有两根管道平行，一根水平管道，
        /// 不能多根，不能不平行 水平管出现三根不平行 
        /// 不能多根 必须先保留两个保留竖管（待定，可以两根垂直管不做打断）.
        /// 如果竖管多根，打断一根，再三通.
        /// 移动原来两个关联的连接部分到新创建的三通中.
        /// </summary>
        /// <param name="Doc"></param>
        /// <param name="mEPCurves">多根管道.</param>
        /// <returns>三通实例.</returns>
        public static FamilyInstance NewTeeFitting(Document Doc, List<MEPCurve> mEPCurves) {
            FamilyInstance fit = null;
            //平行管放到字典
            Dictionary<MEPCurve, MEPCurve> mEPCurveDic = new Dictionary<MEPCurve, MEPCurve>();
            // Groups the curves into parallel pairs. For A and B parallel and C crossing them, the
            // map becomes A to B and C to null, and B gets no entry of its own.
            int index = 0;
            while (index < mEPCurves.Count) {
                bool isAdd1 = false;
                // A curve already stored as some entry's partner is skipped, so each parallel pair
                // is stored once.
                foreach (var keyValue in mEPCurveDic) {
                    if (keyValue.Value == null) continue;
                    if (keyValue.Value.Id == mEPCurves[index].Id) {
                        isAdd1 = true;
                        break;
                    }
                }
                if (isAdd1) {
                    index++;
                    continue;
                }
                Line eachLine = mEPCurves[index].GetCurve().GetLine();
                MEPCurve mEPCurve = null;
                // Only the first other curve found parallel to this one is kept; further parallels
                // are ignored.
                for (int j = 0; j < mEPCurves.Count; j++) {
                    if (index == j) continue;
                    Line judge = mEPCurves[j].GetCurve().GetLine();
                    if (eachLine.IsParallel(judge)) {
                        mEPCurve = mEPCurves[j];
                        break;
                    }
                }
                mEPCurveDic.Add(mEPCurves[index], mEPCurve);
                index++;
            }
            MEPCurve pipn1 = null, pipn2 = null, pipnC = null;//主管道 打断管道其中一段 
            // A curve with no parallel partner becomes the branch (pipn2), and a pair becomes the
            // two main pieces (pipn1, pipnC). When several entries qualify, the one enumerated
            // last is used.
            foreach (var keyValue in mEPCurveDic) {
                if (keyValue.Value == null) {
                    pipn2 = keyValue.Key;
                    continue;
                }
                pipn1 = keyValue.Key;
                pipnC = keyValue.Value;
            }
            // The main pieces are passed by ref, so NewTeeFitting may replace them in these
            // locals. If no entry of a kind was found, that argument is null.
            fit = MEPCurveLinkUtils.NewTeeFitting(Doc, ref pipn1, pipn2, ref pipnC);
            return fit;
        }

        #endregion

        #region 管道创建

        /// <summary>
        /// 创建管道.
        /// </summary>
        /// <param name="Doc">doc.</param>
        /// <param name="mEPSystemType">系统类型「一般选择第一个」.</param>
        /// <param name="mEPCurveType">管道类型「一般选择第一个」.</param>
        /// <param name="level">标高.</param>
        /// <param name="st">起始Xyz.</param>
        /// <param name="en">结束Xyz.</param>
        /// <param name="offsetPipe">偏移.</param>
        /// <param name="diameter">直径.</param>
        /// <returns>管道.</returns>
        public static Pipe CreatePipe(Document Doc, MEPSystemType mEPSystemType, MEPCurveType mEPCurveType, Level level, XYZ st, XYZ en, double offsetPipe, double diameter) {
            Pipe newMep = null;

            // The pipe is committed in its own SubTransaction before the diameter and offset are
            // set in a second one.
            using (SubTransaction bim360STran = new SubTransaction(Doc)) {
                bim360STran.Start();
                newMep = Pipe.Create(Doc, mEPSystemType.Id, mEPCurveType.Id, level.Id, st, en);
                bim360STran.Commit();
            }
            using (SubTransaction bim360STran = new SubTransaction(Doc)) {
                bim360STran.Start();
                newMep.UpdateMepCurveDiameter(diameter);
                // The offset is applied through SetEmentOffset after the diameter, inside the same
                // SubTransaction.
                newMep.SetEmentOffset(offsetPipe);
                bim360STran.Commit();
            }
            return newMep;
        }
        /// <summary>
        /// 创建管道.
        /// </summary>
        /// <param name="Doc">doc.</param>
        /// <param name="mEPSystemType">系统类型「一般选择第一个」.</param>
        /// <param name="mEPCurveType">管道类型「一般选择第一个」.</param>
        /// <param name="level">标高.</param>
        /// <param name="st">起始Xyz.</param>
        /// <param name="en">结束Xyz.</param>
        /// <param name="diameter">直径.</param>
        /// <returns>管道.</returns>
        public static Pipe CreatePipeSetDiameter(Document Doc, MEPSystemType mEPSystemType, MEPCurveType mEPCurveType, Level level, XYZ st, XYZ en, double diameter) {
            Pipe newMep = null;

            // Same two-step commit as CreatePipe, without an offset: create first, then set the
            // diameter.
            using (SubTransaction bim360STran = new SubTransaction(Doc)) {
                bim360STran.Start();
                newMep = Pipe.Create(Doc, mEPSystemType.Id, mEPCurveType.Id, level.Id, st, en);
                bim360STran.Commit();
            }
            using (SubTransaction bim360STran = new SubTransaction(Doc)) {
                bim360STran.Start();
                newMep.UpdateMepCurveDiameter(diameter);
                bim360STran.Commit();
            }
            return newMep;
        }
        #endregion
    }
}
