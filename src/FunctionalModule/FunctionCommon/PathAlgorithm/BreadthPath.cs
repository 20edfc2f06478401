/*
 * Finds a shortest route through a network of curves between a start and an end point and returns
 * it as points or as line segments. Init turns the curve endpoints into numbered vertices with the
 * start at index 0 and fills a symmetric distance matrix. GetNearPathPointsByPath then settles one
 * nearest vertex at a time and records the route to the end as a string of vertex names. The
 * matrix, settled marks, route chains, vertex count and end index live in static fields that every
 * call overwrites, so Init must run before the search and overlapping calls would share them.
 */
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SplitRectangle.Enity;
using System;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm
{
    public static class BreadthPath
    {
        /// <summary>
        /// Adjacency matrix where double.MaxValue means no edge; row 0 is also reused as the
        /// running shortest distance from the start to each vertex.
        /// </summary>
        private static double[,] graph;
        /// <summary>
        /// Settled marks: S[v] == v once vertex v has been chosen; unset entries stay 0.
        /// </summary>
        private static int[] S;
        /// <summary>
        /// For each vertex, the chain of intermediate vertices after V0 on its current best route,
        /// as text like "-&gt;V2-&gt;V5".
        /// </summary>
        private static string[] mid;
        private static int count;
        /// <summary>
        /// Index of the end point in the vertex list, set by Init.
        /// </summary>
        private static int ResultNext;
        /// <summary>
        /// Joins each consecutive pair of route points into a bound line, so n points give n-1
        /// lines and an unreachable end gives an empty list.
        /// </summary>
        public static List<Autodesk.Revit.DB.Line> GetNearPathByPath(List<Curve> curves, XYZ start, XYZ end, out double distance)
        {
            List<Autodesk.Revit.DB.Line> nearPathLineList = new List<Autodesk.Revit.DB.Line>();
            List<XYZ> TempPoints = GetNearPathPointsByPath(curves, start, end, out distance);
            int num = TempPoints.Count;            
            for (int j = 0; j < num; j++)
            {
                if (j==num-1)
                {
                    continue;
                }
                Line line = Line.CreateBound(TempPoints[j], TempPoints[j + 1]);
                nearPathLineList.Add(line);
            }
            return nearPathLineList;
        }
        /// <summary>
        /// The distance output is the summed edge length of the route, or 0 when no route to the
        /// end is found.
        /// </summary>
        public static List<XYZ> GetNearPathPointsByPath(List<Curve> curves, XYZ start, XYZ end, out double distance)
        {
            Dictionary<string, XYZ> XYZList = Init(curves, start, end);
            string path = "";
            distance = 0;
            // Runs count-1 rounds, and each round settles the unsettled vertex with the smallest
            // known distance from V0.
            for (int i = count - 1; i > 0; i--)
            {
                double min = double.MaxValue;
                int v = 0;
                for (int j = 1; j < count; j++)
                {
                    if (IsContain(j) == -1 && graph[0, j] < min)
                    {
                        min = graph[0, j];
                        v = j;
                    }
                }
                // If no vertex is reachable, v stays 0 and min stays double.MaxValue, so the path
                // test below fails.
                S[v] = v;
                // The route is captured when the end vertex is settled, because its distance is
                // final at that point.
                if (min != double.MaxValue && v == ResultNext)
                {
                    path = string.Format("V0{0}->V{1}", mid[v], v);
                    distance = min;
                }
                // Relaxes through v: a vertex whose route via v is shorter takes that distance and
                // inherits v's chain plus v itself.
                for (int j = 1; j < count; j++)
                {
                    if (IsContain(j) == -1)
                    {
                        if (graph[v, j] + min < graph[0, j])
                        {
                            graph[0, j] = graph[v, j] + min;
                            mid[j] = mid[v] + "->V" + v.ToString();
                        }
                    }
                }
            }
            List<XYZ> pontsList = new List<XYZ>();
            if (path.Length == 0) return pontsList;   // 终点不可达：无路径
            // Example: mid "->V2" for end V3 gives "V0->V2->V3"; removing '-' and splitting on '>'
            // yields V0, V2, V3, which are looked up in the name map.
            string[] pointNames = path.Replace("-", "").Split('>');
            for (int i = 0; i < pointNames.Length; i++)
            {
                pontsList.Add(XYZList[pointNames[i]]);
            }
            return pontsList;
        }
        /// <summary>
        /// 初始化广度优先查询
        /// </summary>
        /// <param name="curves">曲线</param>
        /// <param name="startPoint">起点</param>
        /// <param name="endPoint">终点</param>
        /// <returns></returns>
        private static Dictionary<string, XYZ> Init(List<Curve> curves, XYZ startPoint, XYZ endPoint)
        {
            // Collects distinct curve endpoints, leaving out any within 0.001 of the start, then
            // inserts the start at index 0 so V0 is always the origin of the search.
            List<XYZ> Points = new List<XYZ>();
            foreach (Curve curve in curves)
            {
                XYZ P1 = curve.GetEndPoint(0);
                XYZ P2 = curve.GetEndPoint(1);
                if (!startPoint.IsEqual(P1, 0.001) && !JtXYZ.IsContains(Points, P1))
                    Points.Add(P1);
                if (!startPoint.IsEqual(P2, 0.001) && !JtXYZ.IsContains(Points, P2))
                    Points.Add(P2);
            }
            Points.Insert(0, startPoint);
            ResultNext = endPoint.GetIndexf(Points);           
            Dictionary<string, XYZ> points = new Dictionary<string, XYZ>();
            for (int i = 0; i < Points.Count; i++)
            {
                // Names "V0", "V1", ... match the names the search writes into its route string.
                points.Add("V" + i.ToString(), Points[i]);                
            }            
            count = Points.Count;
            graph = new double[count, count];
            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < count; j++)
                {
                    graph[i, j] = double.MaxValue;
                }
            }
            for (int j = 0; j < curves.Count; j++)
            {
                Curve curve = curves[j];

                XYZ P1 = curve.GetEndPoint(0);
                XYZ P2 = curve.GetEndPoint(1);
                // The edge weight is the straight distance between a curve's endpoints, not the
                // curve's length; a later curve joining the same pair overwrites an earlier one.
                double distance = P1.DistanceTo(P2);
                int v0 = P1.GetIndexf(Points);
                int v1 = P2.GetIndexf(Points);
                graph[v0, v1] = distance;
                graph[v1, v0] = distance;
            }
            // Resets settled marks and route chains for this run.
            S = new int[count];
            mid = new string[count];
            for (int m = 0; m < count; m++)
            {
                S[m] = 0;
                mid[m] = "";
            }
            return points;
        }
        /// <summary>
        /// Returns the last index i ≥ 1 with S[i] == m, or -1; since unset entries are 0 and
        /// callers pass m ≥ 1, an unsettled vertex never matches.
        /// </summary>
        private static int IsContain(int m)
        {
            int result = -1;
            for (int i = 1; i < count; i++)
            {
                if (S[i] == m)
                {
                    result = i;
                }
            }
            return result;
        }




    }
}
