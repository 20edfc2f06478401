/*
 * Extension and helper methods for Revit XYZ points and vectors cover midpoints, offsets,
 * projections, mirroring, plane rotation, tolerance-based comparison, string parsing and list
 * sorting and de-duplication. Most point comparisons go through IsEqual, whose 0.001 default
 * distance tolerance also drives IsContains, GetIndexf, GetIntersection, IsEquals, Deduplication
 * and the endpoint checks in IsInLine and IsInPolygon. IsInPolygon builds on IsInLine, IsContains
 * and GetRoteOration, and IsInLine in turn uses GetProject. The two GetRayFindType overloads cast
 * a ReferenceIntersector ray from a raised start point and pick one element per filter. The class
 * holds no state, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.Entity.RevitEnum;


namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 数据 几何集合转换类
    /// </summary>

    public static class JtXYZ
    {
        /// <summary>
        /// 获取XYZ点之间的中点ss
        /// </summary>
        /// <param name="p1">点1</param>
        /// <param name="p2">点2</param>
        /// <returns>中点</returns>
        public static XYZ GetEvaluate(this XYZ p1, XYZ p2)
        {
            // Averages each coordinate separately, so (0,0,0) and (2,4,6) give (1,2,3).
            return new XYZ((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2, (p1.Z + p2.Z) / 2);
        }

        /// <summary>
        /// 获取一个向量方向的垂直向量
        /// </summary>
        /// <param name="vector">向量</param>
        /// <returns>垂直方向</returns>
        public static List<XYZ> GetVertical(this XYZ vector)
        {
            // Turns the XY part a quarter turn each way and copies Z unchanged, so (1,0,0) gives
            // (0,1,0) and then (0,-1,0); the list always holds these two entries in that order.
            XYZ xyzS = new XYZ(-vector.Y, vector.X, vector.Z);
            XYZ xyzD = new XYZ(vector.Y, -vector.X, vector.Z);
            List<XYZ> list = new List<XYZ> { xyzS, xyzD };
            return list;
        }
        /// <summary>
        /// 获取一个xyz点的UV点
        /// </summary>
        /// <param name="point">XYZ</param>
        /// <returns>UV点</returns>
        public static UV GetUV(this XYZ point)
        {

            // Drops Z and keeps X and Y as U and V, with no projection onto any face.
            return new UV(point.X, point.Y);
        }

        /// <summary>
        /// 获取移动距离向量
        /// </summary>
        /// <param name="startPoint">开始点</param>
        /// <param name="endPoint">结束点</param>
        /// <returns>移动向量</returns>
        public static XYZ GetMoveVector(this XYZ startPoint, XYZ endPoint)
        {
            // The result is end minus start and is not normalized, so its length equals the
            // distance between the points.
            XYZ moveVector = endPoint - startPoint;
            return moveVector;
        }
        /// <summary>
        /// 获取点1到点2的向量
        /// </summary>
        /// <param name="p1">点1</param>
        /// <param name="p2">点2</param>
        /// <returns>向量</returns>
        public static XYZ GetVector(this XYZ p1, XYZ p2)
        {
            // Line.Direction is a unit vector, unlike GetMoveVector; Line.CreateBound rejects
            // points closer than Revit's short-curve tolerance, so coincident points throw instead
            // of giving a zero vector.
            return Line.CreateBound(p1, p2).Direction;
        }
        /// <summary>
        /// 获取一座标为大于负1小于1的坐标
        /// </summary>
        /// <param name="vector"></param>
        /// <returns></returns>
        public static XYZ GetNormal(this XYZ vector)
        {
            // Snaps each component separately by inspecting its default ToString text, not its
            // numeric value.
            double x = vector.X;
            double y = vector.Y;
            double z = vector.Z;

            // Text comes from the current culture, so the "0.999" and "0.000" matches below apply
            // where that culture writes a period as the decimal separator.
            string xStr = x.ToString();
            string yStr = y.ToString();
            string zStr = z.ToString();

            // Scientific notation such as "1E-10" is set straight to 0, whatever its exponent.
            if (xStr.Contains("E"))
            {
                x = 0;
            }
            else
            {
                // Values like 0.99999 or -0.9999 round to 1 and -1, and 0.0001 rounds to 0; text
                // without either pattern, such as 0.5, is kept unchanged.
                if (xStr.Contains("0.999") || xStr.Contains("0.000"))
                {
                    x = Math.Round(vector.X);
                }
            }

            if (yStr.Contains("E"))
            {
                y = 0;
            }
            else
            {
                if (yStr.Contains("0.999") || yStr.Contains("0.000"))
                {
                    y = Math.Round(vector.Y);
                }
            }

            if (zStr.Contains("E"))
            {
                z = 0;
            }
            else
            {
                if (zStr.Contains("0.999") || zStr.Contains("0.000"))
                {
                    z = Math.Round(vector.Z);
                }
            }

            return new XYZ(x, y, z);
        }

        /// <summary>
        /// 获取一个点根据向量延长一个距离
        /// </summary>
        /// <param name="point"></param>
        /// <param name="dir"></param>
        /// <param name="distance"></param>
        /// <returns>延长结束医点</returns>
        public static XYZ GetExtendPoint(this XYZ point, XYZ dir, double distance)
        {
            // The offset is dir scaled by distance, so a non-unit dir stretches it: dir (2,0,0)
            // with distance 3 moves the point by 6.
            XYZ desXyzStart = point + dir * distance;
            return desXyzStart;
        }
        /// <summary>
        /// 获取一个点关于一根线的镜像点
        /// </summary>
        /// <param name="point">镜像的点</param>
        /// <param name="mirrorLine">镜像的线</param>
        /// <returns>镜像后的点</returns>
        public static XYZ GetMirrorPoint(this XYZ point, Line mirrorLine)
        {
            // Curve.MakeUnbound changes the curve it is called on, so a copy is unbound instead of
            // the caller's line; the unbound copy lets Project return the foot on the infinite
            // line even beyond the segment's ends.
            Line mirrorLineError = Line.CreateBound(mirrorLine.GetEndPoint(0), mirrorLine.GetEndPoint(1));
            mirrorLineError.MakeUnbound();
            XYZ intersect = mirrorLineError.Project(point).XYZPoint;
            // A point closer than 0.01 to the line is treated as lying on it and is its own mirror
            // image; this also keeps Line.CreateBound below from receiving nearly coincident
            // points.
            if (point.DistanceTo(intersect) < 0.01)
            {
                return point;
            }
            // The direction from the point toward its foot is the way to keep going past the line.
            Line perpline = Line.CreateBound(point, intersect);
            XYZ normal = perpline.Direction;
            double orilength = perpline.Length;
            // A 10000-long line from the foot lets the normalized parameter orilength/10000 land
            // at the foot plus the original distance; for point (0,2,0) and the X axis the foot is
            // the origin, the direction is (0,-1,0), the parameter is 0.0002 and the result is
            // (0,-2,0).
            perpline = Line.CreateBound(intersect, intersect + normal * 10000);
            double percet = orilength / perpline.Length;
            intersect = perpline.Evaluate(percet, true);
            return intersect;
        }
        /// <summary>
        /// 获取一个点在线上的投影
        /// </summary>
        /// <param name="p">点</param>
        /// <param name="line"></param>
        /// <returns>点在线上的投影</returns>
        public static XYZ GetProject(this XYZ p, Line line)
        {
            // Projects onto the infinite line through the two endpoints in the XY plane only; the
            // result takes Z from the start point, not from p.
            XYZ ptS = line.GetEndPoint(0);
            XYZ ptE = line.GetEndPoint(1);
            double squareLineX = ptE.X - ptS.X;
            double squareLineY = ptE.Y - ptS.Y;
            double squarebeginPointY = ptS.Y;
            double squarebeginPointX = ptS.X;
            double squareendPointY = ptE.Y;
            double squareendPointX = ptE.X;
            double pointY = p.Y;
            double pointX = p.X;
            double linePow_x = Math.Pow(squareLineX, 2);
            double linePow_y = Math.Pow(squareLineY, 2);
            double linePow_sum = linePow_x + linePow_y;
            // A line whose endpoints share X and Y has no XY direction, so p comes back unchanged.
            if (linePow_sum == 0)
                return p;
            double qFrist = squarebeginPointX * squareendPointY;
            double qSecond = squareendPointX * squarebeginPointY;
            double qCommon = squareLineX * squareLineY;
            // These are the closed-form coordinates of the foot; for the line (0,0)-(2,0) and p
            // (1,5), the sum is 4, X gives 4*1/4 = 1 and Y gives 0, so the result is (1,0,ptS.Z).
            double pointY_qSecont = linePow_y * pointY + qCommon * pointX - squareLineX * qFrist + squareLineX * qSecond;
            double pointX_qSecont = linePow_x * pointX + qCommon * pointY - squareLineY * qSecond + squareLineY * qFrist;
            // Each coordinate passes through float, so the result carries only single precision,
            // about seven significant digits.
            return new XYZ((float)(pointX_qSecont / linePow_sum), (float)(pointY_qSecont / linePow_sum), ptS.Z);


        }
        #region 向量旋转
        /// <summary>
        /// 给定向量是否需要顺时针
        /// </summary>
        /// <param name="ora"></param>
        /// <param name="angle">给定向量旋转角度</param>
        /// <param name="Clockwise">true 逆时针，false 顺时针</param>
        /// <returns></returns>
        public static XYZ GetRoteOration(this XYZ ora, double angle, bool Clockwise = false)
        {
            // Without the sign change the formula below turns clockwise; negating the angle makes
            // Clockwise=true turn counterclockwise, as the parameter doc says.
            if (Clockwise)
            {
                angle = -angle;
            }
            // The angle is in radians; (1,0,0) turned by π/2 with Clockwise=false gives (0,-1,0),
            // and the result always has Z set to 0.
            double x = Math.Sin(angle) * ora.Y + Math.Cos(angle) * ora.X;
            double y = Math.Cos(angle) * ora.Y - Math.Sin(angle) * ora.X;
            XYZ dir01 = new XYZ(x, y, 0);
            return dir01;
        }
        #endregion



        /// <summary>
        /// 求通过一个点与空间直线上一点且与空间直线垂直的点的坐标
        /// </summary>
        /// <param name="pt">外部点</param>
        /// <param name="begin">空间直线参数点1</param>
        /// <param name="end">空间直线参数点2</param>
        /// <returns>垂足</returns>
        public static XYZ GetFootOfPerpendicular(XYZ pt, XYZ begin, XYZ end)
        {
            XYZ dir;
            // x1, y1 and z1 form the vector from end to begin, used both for the length check and
            // as the direction in the formula below.
            double x1 = begin.X - end.X;
            double y1 = begin.Y - end.Y;
            double z1 = begin.Z - end.Z;
            // When the endpoints are within 1e-8 on every axis no direction exists, so begin
            // itself is returned as the foot.
            if (Math.Abs(x1) < 0.00000001 && Math.Abs(y1) < 0.00000001 && Math.Abs(z1) < 0.00000001)
            {
                dir = begin;
                return dir;
            }

            // u is the dot product of (pt - begin) with (begin - end), divided below by the
            // squared length; the foot lies on the infinite line and is not clamped to the
            // segment.
            double u = (pt.X - begin.X) * (begin.X - end.X) + (pt.Y - begin.Y) * (begin.Y - end.Y) +
                       (pt.Z - begin.Z) * (begin.Z - end.Z);
            u /= x1 * x1 + y1 * y1 + z1 * z1;
            // For begin (0,0,0), end (2,0,0) and pt (1,3,0): x1 = -2, u = -2/4 = -0.5, and the
            // foot is (0 + -0.5 * -2, 0, 0) = (1,0,0).
            dir = new XYZ(begin.X + u * x1, begin.Y + u * y1, begin.Z + u * z1);
            return dir;
        }
        /// <summary>
        /// 求通过一个点与空间直线上一点且与空间直线垂直的点的坐标
        /// </summary>
        /// <param name="pt">外部点</param>
        /// <param name="line">空间直线</param>
        /// <returns>垂线</returns>
        public static XYZ GetFootOfPerpendicular(XYZ pt, Line line)
        {
            // Only the curve's two endpoints are used, so an arc is treated as the straight chord
            // between its ends.
            XYZ target = GetFootOfPerpendicular(pt, line.GetEndPoint(0), line.GetEndPoint(1));
            return target;

        }
        /// <summary>
        /// 出平面找物体,通过点和方向.
        /// 以方向射出,在延长线上距离点最近的物体
        /// 可以指定查询、过滤元素类型。
        /// </summary>
        /// <param name="origin">原点</param>
        /// <param name="types">Revit元素类型集合</param>
        /// <param name="view3d">发射线所在的3D视图</param>
        /// <param name="direction">射出方向</param>
        /// <param name="nearestPoint">方向射线相交的最近点</param>
        /// <param name="offset">偏移距离</param>
        /// <param name="FindNearest">是否查询最近物体</param>
        /// <returns>查询结果</returns>
        public static Element GetRayFindType(this XYZ shortPoint, Document Doc, Type[] types, View3D view3D, XYZ diration, out XYZ nearestPoint, out StringBuilder cathMessage, double offset = 1.64041994750656, bool FindNearest = false)
        {
            // instance stays null unless an element is chosen, and that null is what the caller
            // receives when nothing is hit.
            Element instance = null;

            cathMessage = new StringBuilder();
            try
            {
                // The original Z is saved so the returned nearestPoint can be put back at the
                // caller's level after the ray has been cast from the raised point.
                double z = shortPoint.Z;
                // Only Z is raised by offset; X and Y of the ray start stay as given.
                shortPoint = new XYZ(shortPoint.X, shortPoint.Y, shortPoint.Z + offset);
                List<Element> Elements = new List<Element>();

                // Collects the chosen reference for every element hit under every type, so the hit
                // point of the finally chosen element can be looked up after the loop.
                Dictionary<ElementId, ReferenceWithContext> dicReference = new Dictionary<ElementId, ReferenceWithContext>();

                // Starts as (0,0,0); when no element is chosen, nearestPoint keeps these X and Y
                // with the saved Z.
                XYZ xYZ = new XYZ();
                foreach (var type in types)
                {
                    // Each type gets its own class filter and intersector, so the loop yields at
                    // most one candidate element per type.
                    var filter = new ElementClassFilter(type);
                    ReferenceIntersector referenceIntersector =
                        new ReferenceIntersector(filter, FindReferenceTarget.Element, view3D);
                    Element findElement = null;
                    if (FindNearest)
                    {
                        // In nearest mode the first type, in array order, that has any hit ends
                        // the whole search at once, and later types are not tried.
                        ReferenceWithContext nearest = referenceIntersector.FindNearest(shortPoint, diration);
                        if (nearest == null)
                        {
                            continue;
                        }

                        findElement = Doc.GetElement(nearest.GetReference());
                        // Here nearestPoint is the hit's GlobalPoint as found, including its own
                        // Z, whereas the other paths put back the saved Z.
                        nearestPoint = nearest.GetReference().GlobalPoint;

                        return findElement;
                    }
                    // Find returns every hit along the ray, possibly several per element, each
                    // with its Proximity distance from the ray origin.
                    var refers = referenceIntersector.Find(shortPoint, diration);
                    if (refers.Count == 0)
                    {
                        continue;
                    }

                    // Maps each hit element's Id to its smallest proximity for this type only; it
                    // is rebuilt for every type.
                    Dictionary<ElementId, double> dictionaryPairs = new Dictionary<ElementId, double>();
                    foreach (var referiter in refers)
                    {
                        var instanceIter = Doc.GetElement(referiter.GetReference());
                        // A repeated Id, for example when the ray passes through two faces of
                        // the same element, keeps only the hit closest to the ray origin.
                        if (dictionaryPairs.ContainsKey(instanceIter.Id) && dictionaryPairs[instanceIter.Id] <= referiter.Proximity) continue;
                        dictionaryPairs[instanceIter.Id] = referiter.Proximity;
                        // Only an Id's closest hit reaches the shared map, so a later lookup
                        // returns that hit's GlobalPoint.
                        dicReference[instanceIter.Id] = referiter;
                    }                    

                    if (dictionaryPairs.Count == 0)
                    {
                        continue;
                    }
                    // After sorting by proximity the first entry is the element hit closest along
                    // the ray for this type.
                    dictionaryPairs = dictionaryPairs.OrderBy(entiy => entiy.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
                    findElement = Doc.GetElement(dictionaryPairs.First().Key);
                    if (findElement == null)
                    {
                        continue;
                    }
                    
                    // Elements ends up with one entry per type that had a hit, so its count is at
                    // most the number of types.
                    Elements.Add(findElement);

                }
                var hostCount = Elements.Count;
                if (hostCount > 0)
                {
                    // With a single candidate no distance comparison is needed; its stored hit
                    // point gives nearestPoint at the saved Z.
                    if (hostCount == 1)
                    {
                        instance = Elements.FirstOrDefault();


                        foreach (var pair in dicReference)
                        {
                            if (pair.Key.Equals(instance.Id))
                            {
                                xYZ = pair.Value.GetReference().GlobalPoint;
                                break;
                            }
                        }
                        // Only X and Y come from the hit; Z is the value saved before the offset
                        // was added.
                        nearestPoint = new XYZ(xYZ.X, xYZ.Y, z);
                        return instance;
                    }
                    else
                    {
                        // With several candidates, each is ranked by the distance from the raised
                        // start to where the ray meets its location line.
                        Dictionary<Element, double> minZPairs = new Dictionary<Element, double>();
                        foreach (var element in Elements)
                        {                            
                            // The element's location comes from JtElement.GetCurve and is used
                            // only as a Line.
                            Line line = JtElement.GetCurve(element) as Line;
                            // A 5000-long bounded segment stands in for the ray so
                            // JtLine.GetIntersectionPoint can intersect two lines.
                            Line findCarth = Line.CreateBound(shortPoint,
                                shortPoint + diration * 5000);

                            XYZ intersect = JtLine.GetIntersectionPoint(findCarth, line);
                            var locationDistance = shortPoint.DistanceTo(intersect);
                            minZPairs.Add(element, locationDistance);
                        }

                        // Ascending sort puts the candidate met first along the ray at the front.
                        minZPairs = minZPairs.OrderBy(entry => entry.Value)
                            .ToDictionary(pair => pair.Key, pair => pair.Value);
                        instance = minZPairs.First().Key;


                        foreach (var pair in dicReference)
                        {
                            if (pair.Key.Equals(instance.Id))
                            {
                                xYZ = pair.Value.GetReference().GlobalPoint;
                                break;
                            }
                        }
                        nearestPoint = new XYZ(xYZ.X, xYZ.Y, z);

                        return instance;
                    }


                }
                else
                {
                    // No type produced a candidate, so nearestPoint is (0,0) in X and Y at the
                    // saved Z, and null is returned.
                    nearestPoint = new XYZ(xYZ.X, xYZ.Y, z);
                }
            }
            catch (Exception ex)
            {
                // Any exception is recorded in cathMessage instead of being thrown, and
                // nearestPoint becomes null so the caller can tell a failure from an empty search.
                cathMessage.AddLine(JtException.ExceptionMessage(ex));

                nearestPoint = null;

            }


            return instance;
        }
        /// <summary>
        /// 出平面找物体,通过点和方向.
        /// 以方向射出,在延长线上距离点最近的物体
        /// 可以指定查询、过滤元素类型。
        /// </summary>
        /// <param name="origin">原点</param>
        /// <param name="categories">Revit元素类型集合</param>
        /// <param name="view3d">发射线所在的3D视图</param>
        /// <param name="direction">射出方向</param>
        /// <param name="nearestPoint">方向射线相交的最近点</param>
        /// <param name="offset">偏移距离</param>
        /// <param name="FindNearest">是否查询最近物体</param>
        /// <returns>查询结果</returns>
        public static Element GetRayFindType(this XYZ shortPoint, Document Doc, BuiltInCategory[] categories, View3D view3D, XYZ diration, out XYZ nearestPoint, out StringBuilder cathMessage, double offset = 1.64041994750656, bool FindNearest = false)
        {
            // Runs the same search as the type-based overload but filters by category, ignores
            // hits very close to the ray origin, and ranks several candidates by horizontal
            // distance.
            Element instance = null;

            cathMessage = new StringBuilder();
            try
            {
                double z = shortPoint.Z;
                shortPoint = new XYZ(shortPoint.X, shortPoint.Y, shortPoint.Z + offset);
                List<Element> Elements = new List<Element>();

                Dictionary<ElementId, ReferenceWithContext> dicReference = new Dictionary<ElementId, ReferenceWithContext>();

                XYZ xYZ = new XYZ();
                foreach (var cat in categories)
                {
                    // One category filter and intersector per category, so each category adds at
                    // most one candidate.
                    var filter = new ElementCategoryFilter(cat);
                    ReferenceIntersector referenceIntersector =
                        new ReferenceIntersector(filter, FindReferenceTarget.Element, view3D);



                    Element findElement = null;
                    if (FindNearest)
                    {
                        ReferenceWithContext nearest = referenceIntersector.FindNearest(shortPoint, diration);
                        if (nearest == null)
                        {
                            continue;
                        }

                        findElement = Doc.GetElement(nearest.GetReference());
                        nearestPoint = nearest.GetReference().GlobalPoint;

                        return findElement;
                    }
                    var refers = referenceIntersector.Find(shortPoint, diration);
                    if (refers.Count == 0)
                    {
                        continue;
                    }

                    Dictionary<ElementId, double> dictionaryPairs = new Dictionary<ElementId, double>();
                    foreach (var referiter in refers)
                    {
                        var instanceIter = Doc.GetElement(referiter.GetReference());

                        // Math.Round rounds to a whole number, so any hit with proximity below 0.5
                        // is dropped: 0.4 is skipped and 0.6 is kept.
                        if (Math.Round(referiter.Proximity).Equals(0)) continue;
                        if (dictionaryPairs.ContainsKey(instanceIter.Id) && dictionaryPairs[instanceIter.Id] <= referiter.Proximity) continue;
                        dictionaryPairs[instanceIter.Id] = referiter.Proximity;
                        dicReference[instanceIter.Id] = referiter;
                    }
                    if (dictionaryPairs.Count == 0)
                    {
                        continue;
                    }
                    dictionaryPairs = dictionaryPairs.OrderBy(entiy => entiy.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
                    findElement = Doc.GetElement(dictionaryPairs.First().Key);


                        if (findElement == null)
                    {
                        continue;
                    }
                    Elements.Add(findElement);

                }
                var hostCount = Elements.Count;
                if (hostCount > 0)
                {
                    if (hostCount == 1)
                    {
                        instance = Elements.FirstOrDefault();


                        foreach (var pair in dicReference)
                        {
                            if (pair.Key.Equals(instance.Id))
                            {
                                xYZ = pair.Value.GetReference().GlobalPoint;
                                break;
                            }
                        }
                        nearestPoint = new XYZ(xYZ.X, xYZ.Y, z);
                        return instance;
                    }
                    else
                    {
                        Dictionary<Element, double> minZPairs = new Dictionary<Element, double>();
                        foreach (var element in Elements)
                        {
                            // An element without a Line location is ranked by the point
                            // JtElement.GetPoint gives instead of by a ray intersection.
                            Line line = JtElement.GetCurve(element) as Line;
                            XYZ oneIntersect = null;
                        if (line == null)
                        {
                              oneIntersect = JtElement.GetPoint(element);

                                
                        }
                        else
                        {
                         
                            // The 5000-long segment stands in for the ray, as in the type-based
                            // overload.
                            Line findCarth = Line.CreateBound(shortPoint, shortPoint + diration * 5000);
                            // Both lines are passed through UniteZ with the offset before they are
                            // intersected.
                            line = line.UniteZ( offset);
                            findCarth = findCarth.UniteZ(offset);
                            oneIntersect = JtLine.GetIntersectionPoint(findCarth, line);
                        }

                            // Setting both points to Z = offset makes the distance below purely
                            // horizontal; shortPoint keeps this Z for the rest of the loop.
                            oneIntersect = oneIntersect.UniteZ(offset);
                            shortPoint = shortPoint.UniteZ(offset);


                            // For a start at (0,0) and an intersection at (3,4), the ranking
                            // distance is 5 whatever their original heights.
                            var locationDistance = shortPoint.DistanceTo(oneIntersect);
                            minZPairs.Add(element, locationDistance);
                        }

                        minZPairs = minZPairs.OrderBy(entry => entry.Value)
                            .ToDictionary(pair => pair.Key, pair => pair.Value);
                        instance = minZPairs.First().Key;


                        foreach (var pair in dicReference)
                        {
                            if (pair.Key.Equals(instance.Id))
                            {
                                xYZ = pair.Value.GetReference().GlobalPoint;
                                break;
                            }
                        }

                        // nearestPoint takes X and Y from the stored hit and Z from the value
                        // saved before the offset.
                        nearestPoint = new XYZ(xYZ.X, xYZ.Y, z);
                        return instance;
                    }


                }
                else
                {
                    // No category gave a candidate, so nearestPoint falls back to (0,0) in X and Y
                    // at the saved Z.
                    nearestPoint = new XYZ(xYZ.X, xYZ.Y, z);
                }
            }
            catch (Exception ex)
            {
                cathMessage.AddLine(JtException.ExceptionMessage(ex));

                nearestPoint = null;

            }


            return instance;
        }


        /// <summary>
        /// 获取夹角包含方位值的请求看看
        /// </summary>
        /// <param name="quadrantType">象限</param>
        /// <returns></returns>
        public static XYZ GetEvaluateVector(QuadrantType quadrantType)
        {
            // 第一象限
            switch (quadrantType)
            {
                // The None and axis cases break out of the switch and reach the final return, so
                // they give null.
                case QuadrantType.None:
                    break;
                case QuadrantType.BasisX:
                    break;
                case QuadrantType.BasisXNegate:
                    break;
                case QuadrantType.BasisY:
                    break;
                case QuadrantType.BasisYNegate:
                    break;
                case QuadrantType.FirstQuadrant:
                    // Each quadrant returns a fixed vector with Z = 0 whose X and Y have equal
                    // size and the quadrant's signs: (+,+), (-,+), (-,-), (+,-).
                    return new XYZ(0.707106781186549, 0.707106781186547, 0);
                // 第二象限
                case QuadrantType.SecondQuadrant:
                    return new XYZ(-0.707106781186546, 0.707106781186549, 0);
                // 第三象限
                case QuadrantType.ThirdQuadrant:
                    return new XYZ(-0.707106781186549, -0.707106781186546, 0);
                // 第四象限
                case QuadrantType.FourthQuadrant:
                    return new XYZ(0.707106781186546, -0.707106781186549, 0);
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// 获取夹角平分线向量
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <param name="viewSection">视图基准面</param>
        /// <param name="order">
        /// true时以vector1为基准正角度值(0-360)。
        /// false时返回较小角度值(0-180)
        /// </param>
        /// <returns></returns>
        public static XYZ GetEvaluateVector(this XYZ vector1, XYZ vector2, bool order = false, ViewSection viewSection = null)
        {
            // Vectors that IsVectorsEqual finds equal in direction (onlyDirection true) return
            // vector1 at once, since the bisector of a zero angle is the vector itself.
            if (IsVectorsEqual(vector1, vector2, true)) return vector1;
            XYZ initialPoint = XYZ.Zero;
            //初始化延长长度
            double disDistance = 10;

            // Two 10-long lines from the origin are built only so JtLine.GetAngle can measure the
            // angle between the vectors.
            XYZ disPoint = GetExtendPoint(initialPoint, vector1, disDistance);
            XYZ disPoint2 = GetExtendPoint(initialPoint, vector2, disDistance);
            Line newLine = Line.CreateBound(initialPoint, disPoint);
            Line newLine2 = Line.CreateBound(initialPoint, disPoint2);
            // order and viewSection are passed straight to JtLine.GetAngle, which decides the
            // range of the angle returned.
            double disAngle = JtLine.GetAngle(newLine, newLine2, order, viewSection);
            double angleRadina = JtUnitConversion.AngleToRadian(disAngle);

            // A negative angle is replaced by 180 before conversion, so the bisector then lies at
            // a right angle to vector1.
            if (angleRadina < 0)
            {
                disAngle = 180;
                angleRadina = JtUnitConversion.AngleToRadian(disAngle);
            }
            
            // Turns vector1 counterclockwise (Clockwise=true) by half the angle. The result
            // has Z=0 even for 3D inputs.
            XYZ desXyz = GetRoteOration(vector1, angleRadina / 2, true);
            return desXyz;
        }
        /// <summary>
        /// 获取当前点在点集下标
        /// </summary>
        /// <param name="point"></param>
        /// <param name="points"></param>
        /// <returns></returns>
        public static int GetIndexf(this XYZ point, List<XYZ> points)
        {
            // Returns the first index whose point lies within IsEqual's 0.001 tolerance of the
            // given point, or -1 when none does or the list is empty.
            for (int i = 0; i < points.Count; i++)
            {
                if (IsEqual(points[i], point))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// 获取夹角角度
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <param name="isCK">是否地址顺时针，按vector1旋转</param>
        /// <returns></returns>
        public static double GetAngle(this XYZ vector1, XYZ vector2, bool isCK = false)
        {
            // Two 10-long lines from the origin let JtLine.GetAngle measure the angle; a zero
            // vector makes Line.CreateBound throw.
            XYZ initialPoint = XYZ.Zero;
            //初始化延长长度
            double disDistance = 10;
            XYZ disPoint = GetExtendPoint(initialPoint, vector1, disDistance);
            XYZ disPoint2 = GetExtendPoint(initialPoint, vector2, disDistance);
            Line line1 = Line.CreateBound(initialPoint, disPoint);
            Line line2 = Line.CreateBound(initialPoint, disPoint2);
            double angle = JtLine.GetAngle(line1, line2);

            // With isCK the angle is measured the other way round, so an angle of 90 becomes 270.
            if (isCK)
            {
                angle = 360 - angle;
            }

            return angle;

        }

        /// <summary>
        /// 获取以投影点为旋转轴的向量
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Line GetAxisRotation(this XYZ point, XYZ direction)
        {
            // The axis runs from the point along direction with the same length as direction,
            // since direction is not normalized; a zero direction makes Line.CreateBound throw.
            XYZ endPoint = GetExtendPoint(point, direction, 1);
            Line line = Line.CreateBound(point, endPoint);
            return line;
        }
        /// <summary>
        /// 点集交集
        /// </summary>
        /// <param name="points1"></param>
        /// <param name="points2"></param>
        /// <returns></returns>
        public static List<XYZ> GetIntersection(List<XYZ> points1, List<XYZ> points2)
        {
            // Keeps the order of points1 and any repeats in it; a point counts as shared when some
            // point of points2 is within 0.001.
            List<XYZ> InterSectionPoints = new List<XYZ>();
            for (int i = 0; i < points1.Count; i++)
            {
                if (IsContains(points2, points1[i]))
                {
                    InterSectionPoints.Add(points1[i]);
                }
            }
            return InterSectionPoints;
        }

        /// <summary>
        /// 判断点是否在线上
        /// </summary>
        /// <param name="point">待判断的点</param>
        /// <param name="curve">起点</param>
        /// <param name="IsEndPoint">弧线情况是否将点位放置于弧线两端</param>
        /// <returns></returns>
        public static bool IsInLine(this XYZ point, Curve curve,bool IsEndPoint=false)
        {
            // Only Line and Arc curves are tested; any other curve type leaves result false.
            bool result = false;
            if (curve is Line)
            {
                Line DectLine = curve.GetLine();
                // With IsEndPoint true an endpoint counts as on the line; with false it counts as
                // off, and the check below runs only for points away from both ends.
                if (IsEndPoint)
                {
                    if (point.IsEqual(DectLine.GetEndPoint(0)) || point.IsEqual(DectLine.GetEndPoint(1)))
                    {
                        return true;
                    }
                }
                else
                {
                    if (point.IsEqual(DectLine.GetEndPoint(0)) || point.IsEqual(DectLine.GetEndPoint(1)))
                    {
                        return false;
                    }
                }
                // GetProject works in XY and takes Z from the line's start, so a point at another
                // height never equals its projection and is reported off the line.
                XYZ pointProject = point.GetProject(DectLine);
                if (pointProject.IsEqual(point))
                {
                    // Distances are rounded to 5 decimals before comparing; a point on a 10-long
                    // line lies on it when its distance from DectLine.GetEvaluate() is at most 5,
                    // so points exactly at that distance count as on.
                    double NewDisatnce = Math.Round(pointProject.DistanceTo(DectLine.GetEvaluate()), 5);
                    double HalfDistance = Math.Round(DectLine.Length / 2, 5);
                    if (NewDisatnce > HalfDistance)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
                else
                {
                    result = false;
                }

            }

            if (curve is Arc)
            {
                // For arcs the IsEndPoint flag is not consulted: a point at either end of a bound
                // arc always counts as on it.
                Arc arc = curve.GetArc();

                XYZ arcCenter = arc.Center;
                double radius = Math.Round(arc.Radius, 5);
                if (arc.IsBound)
                {
                    XYZ endPoint1 = arc.GetEndPoint(0);
                    XYZ endPoint2 = arc.GetEndPoint(1);
                    // The point must first lie on the full circle: its distance to the center and
                    // the radius must match after rounding to 5 decimals.
                    if (Math.Round(point.DistanceTo(arcCenter), 5).Equals(radius))
                    {
                        if (point.IsEqual(endPoint1) || point.IsEqual(endPoint2))
                        {
                            result = true;
                        }
                        else
                        {
                            // Arc.Create through both ends and the point gives an arc that matches
                            // the original only when the point lies on the original's span;
                            // otherwise it covers the other part of the circle.
                            var oneArc = Arc.Create(endPoint1, endPoint2, point);
                            if (arc.IsEqual(oneArc, 0.01))
                            {
                                result = true;
                            }
                            else
                            {
                                result = false;
                            }
                        }


                    }

                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    // For an unbound circle, the distance is rounded to 5 decimals, as in the
                    // bound case.
                    if (Math.Round(point.DistanceTo(arcCenter), 5).Equals(radius))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }


            }



            // Also reached for curves that are neither lines nor arcs, which keep the initial
            // false.
            return result;
        }
        /// <summary>
        /// 判断点是否在多线段内
        /// </summary>
        /// <param name="ckPoint"></param>
        /// <param name="allLines"></param>
        /// <param name="isInLine">如果点与线段共线,可选true是否为真,默认排除在外返回false</param>
        /// <returns></returns>
        public static bool IsInPolygon(this XYZ ckPoint, List<Curve> ployins,bool isInLine= false)
        {
            // isConnect records whether the point lies on any curve; IsInLine is called with
            // IsEndPoint false, so endpoints do not set it.
            bool isConnect = false;

            foreach (var item in ployins)
            {
                if (ckPoint.IsInLine(item))
                {
                    isConnect = true;
                    break;
                }
            }

            //如果点与线段共线
            if (isInLine)
            {
                if (isConnect) return true;
            }
            else
            {
                if (isConnect) return false;
            }

            // Distinct endpoints of all bound curves, de-duplicated with the 0.001 tolerance,
            // serve both for the vertex check and to spot ray hits at vertices.
            List<XYZ> EndPoints = new List<XYZ>();
            foreach (var item in ployins)
            {
                if (item.IsBound)
                {
                    XYZ endPoint1 = item.GetEndPoint(0);
                    XYZ endPoint2 = item.GetEndPoint(1);
                    if (!endPoint1.IsContains(EndPoints)) EndPoints.Add(endPoint1);
                    if (!endPoint2.IsContains(EndPoints)) EndPoints.Add(endPoint2);

                }
            }
            // A point on a vertex is always reported outside, even when isInLine is true.
            if(ckPoint.IsContains(EndPoints)) return false;
            // A lone unbound circle is treated as a round region; a point exactly on it is
            // reported outside.
            if (ployins.Count == 1 && !ployins.First().IsBound)
            {
                Arc arc = ployins.First().GetArc();
                if (ckPoint.DistanceTo(arc.Center).Equals(arc.Radius))
                {
                    return false;
                }
            }
            // The ray direction is BasisX turned clockwise by 9 radians, since GetRoteOration
            // takes radians and false means clockwise.
            XYZ directionFind = GetRoteOration(XYZ.BasisX, 9, false);
            //射线方向法向量
            double findLength = 100000d;
            // A 100000-long segment stands in for the ray from the point.
            XYZ desXyzStart = ckPoint.GetExtendPoint(directionFind, findLength);
            Line carthFind = Line.CreateBound(ckPoint, desXyzStart);
            List<XYZ> InterSectionPoints = new List<XYZ>();
            bool isNewFind = false;
            foreach (var item in ployins)
            {

                IntersectionResultArray nan;
                // The intersection results come through nan, which is checked for null before its
                // hits are read.
                SetComparisonResult setComparison = carthFind.Intersect(item, out nan);

                if (nan != null)
                {
                    foreach (IntersectionResult iResult in nan)
                    {
                        var oInterSectionPoint = iResult.XYZPoint;
                        // A hit on a vertex would be counted once for each curve meeting there, so
                        // the whole first ray is abandoned and the opposite direction is tried.
                        if (oInterSectionPoint.IsContains(EndPoints))
                        {
                            isNewFind = true;
                            break;

                        }
                        else
                        {
                            // For an unbound circle the answer is decided at once by comparing the
                            // distance to the center with the radius; for example distance 3 and
                            // radius 5 return true.
                            if (!item.IsBound)
                            {
                                var loca = ckPoint.DistanceTo(item.GetArc().Center);
                                if (loca < item.GetArc().Radius)
                                    return true;

                                return false;
                            }
                            
                                InterSectionPoints.Add(oInterSectionPoint);

                            
                        }

                    }
                    if (isNewFind)
                    {
                        break;
                    }

                }
            }

            // The second ray starts from an empty hit list and skips vertex hits instead of
            // restarting, so this retry happens at most once.
            if (isNewFind)
            {
                InterSectionPoints = new List<XYZ>();

                // The opposite direction is the first ray's direction negated, with the same
                // length.
                desXyzStart = ckPoint.GetExtendPoint(directionFind.Negate(), findLength);
                carthFind = Line.CreateBound(ckPoint, desXyzStart);
                foreach (var item in ployins)
                {

                    IntersectionResultArray nan;
                    SetComparisonResult setComparison = carthFind.Intersect(item, out nan);

                    if (nan != null)
                    {
                        foreach (IntersectionResult iResult in nan)
                        {
                            var oInterSectionPoint = iResult.XYZPoint;
                            // Vertex hits on the second ray are left out of the count rather than
                            // triggering another retry.
                            if (oInterSectionPoint.IsContains(EndPoints))
                            {
                                continue;


                            }
                            else
                            {

                                if (!item.IsBound)
                                {
                                    var loca = ckPoint.DistanceTo(item.GetArc().Center);
                                    if (loca < item.GetArc().Radius)
                                        return true;

                                    return false;
                                }
                                
                                    InterSectionPoints.Add(oInterSectionPoint);
                                
                            }

                        }

                    }
                }
            }

            // Even-odd rule: an odd number of crossings means inside, so one crossing returns true
            // while zero or two return false.
            if (InterSectionPoints.Count % 2 == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 确认点在点集中是否存在
        /// </summary>
        /// <param name="point"></param>
        /// <param name="points"></param>
        /// <returns></returns>
        public static bool IsContains(this XYZ point, List<XYZ> points)
        {
            // Same test as the List overload, with the arguments in reverse order; the empty check
            // just returns early.
            if (points.Count == 0) return false;
            bool isContains = false;

            foreach (var item in points)
            {
                if (point.IsEqual(item))
                {
                    isContains = true;
                    break;
                }
            }
            return isContains;
        }
        /// <summary>
        /// 判断点集是否包含某点坐标
        /// </summary>
        /// <param name="points"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool IsContains(this List<XYZ> points, XYZ point)
        {
            // A match is any list point within IsEqual's default 0.001 of the given point; an
            // empty list gives false.
            if (points.Count == 0) return false;
            bool isContains = false;
            foreach (var item in points)
            {
                if (point.IsEqual(item))
                {
                    isContains = true;
                    break;
                }
            }
            return isContains;
        }
        /// <summary>
        /// 判断一个点是否线段的端点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="line"></param>
        /// <returns>是端点返回true 否则返回false</returns>
        public static bool IsLineEndPoint(this XYZ point, Line line)
        {
            bool result = false;
            var stPoint = line.GetEndPoint(0);
            var endPoint = line.GetEndPoint(1);
            // Uses a fixed 0.01 tolerance, ten times IsEqual's default, and compares full 3D
            // distances.
            if (point.DistanceTo(stPoint) < 0.01 || point.DistanceTo(endPoint) < 0.01)
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// 判断两个向量是否垂直
        /// </summary>
        /// <param name="verctor1"></param>
        /// <param name="verctor2"></param>
        /// <returns></returns>
        public static bool IsVertical(this XYZ verctor1, XYZ verctor2)
        {
            // The perpendicular test and its tolerance come entirely from
            // JtGeometrical.IsPerpendicular.
            return JtGeometrical.IsPerpendicular(verctor1, verctor2);
        }
        /// <summary>
        /// 判断两个点是否在误差范围内(默认0.001)
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <returns></returns>
        public static bool IsEqual(this XYZ point1, XYZ point2,double precision = 0.001)
        {
            bool result;
            // The comparison is inclusive and in 3D: (0,0,0) and (0.001,0,0) are equal at the
            // default precision, while a Z difference counts like any other.
            if (point1.DistanceTo(point2) <= precision)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// 判断两个点集是否相同
        /// </summary>
        /// <param name="points1"></param>
        /// <param name="points2"></param>
        /// <returns></returns>

        public static bool IsEquals(List<XYZ> points1, List<XYZ> points2)
        {
            //判断点集数量是否一样

            int countOfP = points1.Count;
            int countOfP2 = points2.Count;

            // The counts must match, but repeats are not paired one to one, so [A,A,B] and [A,B,B]
            // count as equal.
            if (countOfP == countOfP2)
            {
                for (int i = 0; i < points1.Count; i++)
                {
                    // Each point of points1 only needs some point of points2 within 0.001.
                    if (!IsContains(points2, points1[i]))
                    {
                        return false;
                    }
                }

                return true;
            }
            else return false;
        }
        /// <summary>
        /// 判断向量是否相等
        /// </summary>
        /// <param name="verctor1"></param>
        /// <param name="verctor2"></param>
        /// <param name="onlyDirection">只是判断方向,而不是组成的长度</param>
        /// <returns></returns>
        public static bool IsVectorsEqual(this XYZ verctor1, XYZ verctor2, bool onlyDirection = false)
        {
            // With onlyDirection true the vectors must point the same way; with false, opposite
            // vectors also count as equal.
            bool isEqual = false;
            if (onlyDirection)
            {
                //根据x或y轴情况作为标识
                if (verctor1.DistanceTo(XYZ.BasisX) < 0.01)
                {
                    if (verctor2.DistanceTo(XYZ.BasisX) < 0.01)
                    {
                        isEqual = true;
                        return isEqual;
                    }
                }else if (verctor1.DistanceTo(XYZ.BasisX.Negate()) < 0.01)
                {
                    if (verctor2.DistanceTo(XYZ.BasisX.Negate()) < 0.01)
                    {
                        isEqual = true;
                        return isEqual;
                    }
                }else if (verctor1.DistanceTo(XYZ.BasisY) < 0.01)
                {
                    if (verctor2.DistanceTo(XYZ.BasisY) < 0.01)
                    {
                        isEqual = true;
                        return isEqual;
                    }
                }else if (verctor1.DistanceTo(XYZ.BasisY.Negate()) < 0.01)
                {
                    if (verctor2.DistanceTo(XYZ.BasisY.Negate()) < 0.01)
                    {
                        isEqual = true;
                        return isEqual;
                    }
                }else if (verctor1.DistanceTo(XYZ.BasisZ) < 0.01)
                {
                    if (verctor2.DistanceTo(XYZ.BasisZ) < 0.01)
                    {
                        isEqual = true;
                        return isEqual;
                    }
                }else if (verctor1.DistanceTo(XYZ.BasisZ.Negate()) < 0.01)
                {
                    if (verctor2.DistanceTo(XYZ.BasisZ.Negate()) < 0.01)
                    {isEqual = true;
                        return isEqual;
                    }
                }

                else
                {

                    // Off-axis vectors must lie in the same XY quadrant and be within 0.01 of each
                    // other, so (2,2,0) and (1,1,0) differ although they point the same way.
                    if (verctor1.X > 0 && verctor1.Y > 0)
                        
                    {
                        if (verctor2.X > 0 && verctor2.Y > 0)
                        {
                            if (verctor1.DistanceTo(verctor2) < 0.01)
                            {
                                isEqual = true;
                                return isEqual;
                            }
                        }
                    }

                    // Vectors with X or Y exactly 0 that are not near an axis match none of these
                    // quadrant tests and give false.
                    if (verctor1.X < 0 && verctor1.Y < 0)
                    {
                        if (verctor2.X < 0 && verctor2.Y < 0)
                        {
                            if (verctor1.DistanceTo(verctor2) < 0.01)
                            {
                                isEqual = true;
                                return isEqual;
                            }
                        }
                    }
                    else if (verctor1.X > 0 && verctor1.Y < 0)
                    {
                        if (verctor2.X > 0 && verctor2.Y < 0)
                        {
                            if (verctor1.DistanceTo(verctor2) < 0.01)
                            {
                                isEqual = true;
                                return isEqual;

                              
                            }
                        }
                    }
                    else if (verctor1.X < 0 && verctor1.Y > 0)
                    {
                        if (verctor2.X < 0 && verctor2.Y > 0)
                        {
                            if (verctor1.DistanceTo(verctor2) < 0.01)
                            {
                                isEqual = true;
                                return isEqual;
                            }
                        }
                    }

                }


            }
            else
            {
                //根据x或y轴情况作为标识
                if (verctor1.DistanceTo(XYZ.BasisX) < 0.01 || verctor1.DistanceTo(XYZ.BasisX.Negate()) < 0.01)
                {
                    // Here each axis is accepted with either sign, so (1,0,0) and (-1,0,0) are
                    // equal.
                    if (verctor2.DistanceTo(XYZ.BasisX) < 0.01 || verctor2.DistanceTo(XYZ.BasisX.Negate()) < 0.01)
                    {
                        isEqual = true;
                        return isEqual;
                    }
                }else if (verctor1.DistanceTo(XYZ.BasisY) < 0.01 || verctor1.DistanceTo(XYZ.BasisY.Negate()) < 0.01)
                {
                    if (verctor2.DistanceTo(XYZ.BasisY) < 0.01 || verctor2.DistanceTo(XYZ.BasisY.Negate()) < 0.01)
                    {
                        isEqual = true;
                        return isEqual;
                    }
                }else if (verctor1.DistanceTo(XYZ.BasisZ) < 0.01 || verctor1.DistanceTo(XYZ.BasisZ.Negate()) < 0.01)
                {
                    if (verctor2.DistanceTo(XYZ.BasisZ) < 0.01 || verctor2.DistanceTo(XYZ.BasisZ.Negate()) < 0.01)
                    {
                        isEqual = true;
                        return isEqual;
                    }
                }
                else
                {

                    if ((verctor1.X > 0 && verctor1.Y > 0)|| (verctor1.X < 0 && verctor1.Y < 0))
                    {
                        if ((verctor2.X > 0 && verctor2.Y > 0) || (verctor2.X < 0 && verctor2.Y < 0))
                        {

                            // Comparing absolute components makes (0.6,0.8,0) and (-0.6,-0.8,0)
                            // equal, since both become (0.6,0.8,0).
                            XYZ oneXYZ = new XYZ(Math.Abs(verctor1.X), Math.Abs(verctor1.Y), Math.Abs(verctor1.Z));
                            XYZ twoXYZ = new XYZ(Math.Abs(verctor2.X), Math.Abs(verctor2.Y), Math.Abs(verctor2.Z));

                            if (oneXYZ.DistanceTo(twoXYZ) < 0.01)
                            {
                                isEqual = true;
                                return isEqual;
                            }
                        }
                    }

                    else if ((verctor1.X > 0 && verctor1.Y < 0) || (verctor1.X < 0 && verctor1.Y > 0))
                    {
                        if ((verctor2.X > 0 && verctor2.Y < 0) || (verctor2.X < 0 && verctor2.Y > 0))
                        {

                            XYZ oneXYZ = new XYZ(Math.Abs(verctor1.X), Math.Abs(verctor1.Y), Math.Abs(verctor1.Z));
                            XYZ twoXYZ = new XYZ(Math.Abs(verctor2.X), Math.Abs(verctor2.Y), Math.Abs(verctor2.Z));

                            if (oneXYZ.DistanceTo(twoXYZ) < 0.01)
                            {
                                isEqual = true;
                                return isEqual;
                            }
                        }
                    }

                }
            }



            // Reached when no rule matched, including when vector1 is near an axis but vector2 is
            // near a different one.
            return isEqual;
        }
    
        /// <summary>
        ///获取点以世界坐标为基准点转换后的点 (mm)
        /// </summary>
        /// <param name="xYZ"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        public static XYZ GetTransform(this XYZ xYZ, Transform transform)
        {
            // Each component goes through JtUnitConversion.MmToFoot before Transform.OfPoint
            // applies the transform's rotation and translation to the point.
            var newXyz = transform.OfPoint(new XYZ(JtUnitConversion.MmToFoot(xYZ.X),
                JtUnitConversion.MmToFoot(xYZ.Y), JtUnitConversion.MmToFoot(xYZ.Z)));
            return newXyz;
        }
        /// <summary>
        /// 将当前的XYZ的X值设置成指定值
        /// </summary>
        /// <param name="point"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static XYZ UniteX(this XYZ point, double value)
        {
            // Returns a new point, so the caller's point keeps its X.
            XYZ newPoint = new XYZ(value, point.Y, point.Z);
            return newPoint;
        }
        /// <summary>
        /// 将当前的XYZ的Y值设置成指定值
        /// </summary>
        /// <param name="point">当前点坐标</param>
        /// <param name="value">指定值</param>
        /// <returns></returns>
        public static XYZ UniteY(this XYZ point, double value)
        {
            XYZ newPoint = new XYZ(point.X, value, point.Z);
            return newPoint;
        }
        /// <summary>
        /// 将当前的XYZ的Z值设置成指定值
        /// </summary>
        /// <param name="point">当前点</param>
        /// <param name="value">指定的Z值</param>
        /// <returns></returns>
        public static XYZ UniteZ(this XYZ point, double value = 0)
        {
            // Z defaults to 0, which flattens the point onto the XY plane.
            XYZ newPoint = new XYZ(point.X, point.Y, value);
            return newPoint;
        }
        /// <summary>
        /// 根据二维码坐标字符串转换成XYZ的文字格式回退
        /// </summary>
        /// <param name="coordinate">坐标字符串</param>
        /// <returns></returns>
        public static XYZ CovertXYZ(this string coordinate)
        {
            // Only parentheses are stripped; "(1,2,3)" becomes "1,2,3" and is split on commas.
            string readXYZ = coordinate.Replace("(", "");
            readXYZ = readXYZ.Replace(")", "");
            string[] rXYZ = readXYZ.Split(',');
            // double.Parse uses the current culture and allows surrounding spaces; fewer than
            // three parts throw IndexOutOfRangeException, and parts past the third are ignored.
            double x = double.Parse(rXYZ[0]);
            double y = double.Parse(rXYZ[1]);
            double z = double.Parse(rXYZ[2]);
            return new XYZ(x, y, z);
        }
        /// <summary>
        /// 集合去重
        /// </summary>
        /// <param name="points">去重集合</param>
        /// <returns>去重后的集合</returns>
        public static List<XYZ> Deduplication(this List<XYZ> points)
        {
            //集合去重
            for (int i = 0; i < points.Count; i++)
            {
                // The list is changed in place and the same instance is returned; j counts down so
                // RemoveAt does not shift entries still to be checked.
                for (int j = points.Count - 1; j > i; j--)
                {
                    if (IsEqual(points[i], points[j]))
                    {
                        // The later duplicate is removed and the earliest one kept, so [A, B, A']
                        // with A' within 0.001 of A becomes [A, B].
                        points.RemoveAt(j);
                    }
                }
            }
            return points;
        }
        /// <summary>
        /// 按x,y坐标集合排序
        /// </summary>
        /// <param name="points">排序点集</param>
        /// <returns></returns>
        public static List<XYZ> SortByOrderByThenBy(this List<XYZ> points)
        {
            // Sorting uses exact X and then exact Y with no tolerance, so X values 1.0000001 and 1
            // are ordered before Y is looked at.
            return points.OrderBy(x => x.X).ThenBy(y => y.Y).ToList();
        }
        /// <summary>
        /// 点集按下标排序
        /// </summary>
        /// <param name="points">排序点集</param>
        /// <param name="indexf">排序下表</param>
        /// <returns></returns>
        public static List<XYZ> SortByIndexf(this List<XYZ> points, int indexf)
        {
            List<XYZ> newList = new List<XYZ>();
            // Rotates the list to start at indexf: [a,b,c,d] with 1 gives [b,c,d,a]; indexf must
            // lie between 0 and Count, or GetRange throws.
            var before = points.GetRange(0, indexf);
            var last = points.GetRange(indexf, points.Count - indexf);
            newList.AddRange(last);
            newList.AddRange(before);
            return newList;

        }
        /// <summary>
        /// 根据顺时针按角度旋转
        /// </summary>
        /// <param name="oneBasePoints">排序集合</param>
        /// <param name="basePoint">排序中心点</param>
        /// <param name="radius">顺时针角度超始点</param>
        /// <returns>排序后的集合</returns>
        public static List<XYZ> SortByRoundAngle(this List<XYZ> oneBasePoints, XYZ basePoint, double radius)
        {
            // The reference line runs from basePoint along +X for the length radius, so radius
            // must be nonzero, and a negative value points it along -X.
            Line line1 = Line.CreateBound(basePoint, basePoint + new XYZ(radius, 0, 0));
            Dictionary<XYZ, double> dicAngle = new Dictionary<XYZ, double>();
            foreach (var item in oneBasePoints)
            {
                Line line2 = Line.CreateBound(basePoint, item);
                // Each point is ranked by the angle JtLine.GetAngle gives between the reference
                // line and the line from basePoint to it; a point equal to basePoint makes
                // Line.CreateBound throw.
                var angle = JtLine.GetAngle(line1, line2);
                dicAngle.Add(item, angle);
            }
            // Points come out in ascending order of their measured angle.
            dicAngle = dicAngle.OrderBy(enity => enity.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
            var listXYZ = dicAngle.Select(x => x.Key).ToList();

            return listXYZ;
        }
        /// <summary>
        /// 将字符串格式的点位XYZ格式化为revit通用点位。
        /// </summary>
        /// <param name="xyzStr">字符串XYZ点位。例：(0,0,0)。值之间用','隔开</param>
        /// <returns>返回revit通用XYZ点位</returns>
        public static XYZ StringToXYZ(this string xyzStr)
        {
            // Unlike CovertXYZ this also removes spaces inside each part, so "( 1, 2 ,3 )" gives
            // (1,2,3).
            string[] vits = xyzStr.Split(',');
            List<string> valueDs = new List<string>();
            foreach (string str in vits)
            {
                string newStr = str.Replace(" ","");
                newStr = newStr.Replace("(", "");
                newStr = newStr.Replace(")", "");
                valueDs.Add(newStr);
            }
            // double.Parse uses the current culture; fewer than three comma-separated parts throw
            // IndexOutOfRangeException, and text that isn't a number throws FormatException.
            double x = double.Parse(valueDs[0]);
            double y = double.Parse(valueDs[1]);
            double z = double.Parse(valueDs[2]);

            return new XYZ(x, y, z);
        }
    }
}
