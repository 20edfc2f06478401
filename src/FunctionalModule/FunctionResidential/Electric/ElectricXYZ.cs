/*
 * Geometry helpers for placing electrical items in a Revit model. Four extension methods sort
 * lists of ElementIds, Elements or XYZ points in place by X or Y, ascending or descending.
 * MovePoint pushes a point along a direction past the nearest room wall that runs perpendicular to
 * that direction. GetRectangleCenter finds a rectangle's centre by crossing the lines that join
 * the midpoints of opposite sides. FilesNameComparerClass compares strings so that runs of digits
 * are ordered by their numeric value.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ObnoRex.RevitCommon.ExpansionModule;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Electric
{
    public static class ElectricXYZ
    {
        /// <summary>
       /// X坐标排序
        /// </summary>
        /// <param name="sortElements"></param>
        public static void SortX<T>(this List<T> sortElements, Document doc)
        {
            // This is a bubble sort. Each item is resolved to an Element: an ElementId is looked
            // up in doc, an Element is used as is, and anything else becomes null. FamilyInstances
            // are compared by GetPoint, and other items are read as XYZ. Coordinates are rounded
            // to 5 decimals and swapped only when strictly greater, so X values 1.000001 and
            // 1.000003 both round to 1.00000 and keep their order.
            for (int i = 0; i < sortElements.Count - 1; i++)
            {
                for (int j = 0; j < sortElements.Count - 1 - i; j++)
                {
                    Element ele1 = sortElements[j] is ElementId ? doc.GetElement( sortElements[j] as ElementId) : sortElements[j] as Element;
                    Element ele2 = sortElements[j + 1] is ElementId ? doc.GetElement(sortElements[j + 1] as ElementId) : sortElements[j + 1] as Element;
                    XYZ p1 = ele1 is FamilyInstance ? ele1.GetPoint() : sortElements[j] as XYZ;
                    XYZ p2 = ele1 is FamilyInstance ? ele2.GetPoint() : sortElements[j + 1] as XYZ;
                    if (Math.Round(p1.X, 5) > Math.Round(p2.X, 5))
                    {
                        T temp = sortElements[j + 1];
                        sortElements[j + 1] = sortElements[j];
                        sortElements[j] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// Y坐标排序
        /// </summary>
        /// <param name="sortElements"></param>
        public static void SortY<T>(this List<T> sortElements, Document doc)
        {
            // This is the same bubble sort as SortX, but it compares rounded Y coordinates in
            // ascending order.
            for (int i = 0; i < sortElements.Count - 1; i++)
            {
                for (int j = 0; j < sortElements.Count - 1 - i; j++)
                {
                    Element ele1 = sortElements[j] is ElementId ? doc.GetElement(sortElements[j] as ElementId) : sortElements[j] as Element;
                    Element ele2 = sortElements[j + 1] is ElementId ? doc.GetElement(sortElements[j + 1] as ElementId) : sortElements[j + 1] as Element;
                    XYZ p1 = ele1 is FamilyInstance ? ele1.GetPoint() : sortElements[j] as XYZ;
                    XYZ p2 = ele1 is FamilyInstance ? ele2.GetPoint() : sortElements[j + 1] as XYZ;
                    if (Math.Round(p1.Y, 5) > Math.Round(p2.Y, 5))
                    {
                        T temp = sortElements[j + 1];
                        sortElements[j + 1] = sortElements[j];
                        sortElements[j] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// X坐标降序
        /// </summary>
        /// <param name="sortElements"></param>
        public static void SortXDesc<T>(this List<T> sortElements, Document doc)
        {
            // This mirrors SortX but swaps when the left X is smaller, which leaves the largest X
            // first.
            for (int i = 0; i < sortElements.Count - 1; i++)
            {
                for (int j = 0; j < sortElements.Count - 1 - i; j++)
                {
                    Element ele1 = sortElements[j] is ElementId ? doc.GetElement(sortElements[j] as ElementId) : sortElements[j] as Element;
                    Element ele2 = sortElements[j + 1] is ElementId ? doc.GetElement(sortElements[j + 1] as ElementId) : sortElements[j + 1] as Element;
                    XYZ p1 = ele1 is FamilyInstance ? ele1.GetPoint() : sortElements[j] as XYZ;
                    XYZ p2 = ele1 is FamilyInstance ? ele2.GetPoint() : sortElements[j + 1] as XYZ;
                    if (Math.Round(p1.X, 5) < Math.Round(p2.X, 5))
                    {
                        T temp = sortElements[j + 1];
                        sortElements[j + 1] = sortElements[j];
                        sortElements[j] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// Y坐标降序
        /// </summary>
        /// <param name="sortElements"></param>
        public static void SortYDesc<T>(this List<T> sortElements, Document doc)
        {
            // This mirrors SortY but swaps when the left Y is smaller, which leaves the largest Y
            // first.
            for (int i = 0; i < sortElements.Count - 1; i++)
            {
                for (int j = 0; j < sortElements.Count - 1 - i; j++)
                {
                    Element ele1 = sortElements[j] is ElementId ? doc.GetElement(sortElements[j] as ElementId) : sortElements[j] as Element;
                    Element ele2 = sortElements[j + 1] is ElementId ? doc.GetElement(sortElements[j + 1] as ElementId) : sortElements[j + 1] as Element;
                    XYZ p1 = ele1 is FamilyInstance ? ele1.GetPoint() : sortElements[j] as XYZ;
                    XYZ p2 = ele1 is FamilyInstance ? ele2.GetPoint() : sortElements[j + 1] as XYZ;
                    if (Math.Round(p1.Y, 5) < Math.Round(p2.Y, 5))
                    {
                        T temp = sortElements[j + 1];
                        sortElements[j + 1] = sortElements[j];
                        sortElements[j] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a point moved from diagonalPoint along the direction toward pdxTwoPoint. By
        /// default it moves 200 mm; when a perpendicular wall bounds one of the rooms, it moves far
        /// enough to clear that wall. On any exception it shows the message and returns null.
        /// </summary>
        public static XYZ MovePoint(this XYZ diagonalPoint, XYZ pdxTwoPoint, List<Room> roomList, Document doc)
        {
            XYZ newXYZ = null;
            try
            {
                Line line = Line.CreateBound(diagonalPoint, pdxTwoPoint);
                // The default offset is 200 mm expressed in feet, the internal length unit; it is
                // used when no suitable wall is found.
                double sa = 200 / 304.8;
                List<Wall> walls = new List<Wall>();
                foreach (Room r in roomList)
                {
                    List<Wall> walllist = new List<Wall>();
                    // Walls are gathered from every room's boundary segments, so a wall shared by
                    // two rooms appears twice; repeats only cost extra checks.
                    IList<IList<BoundarySegment>> boundary = r.GetBoundarySegments(new SpatialElementBoundaryOptions());
                    foreach (IList<BoundarySegment> item in boundary)
                    {
                        foreach (BoundarySegment b in item)
                        {
                            Element ele = doc.GetElement(b.ElementId);
                            if (ele is Wall)
                            {
                                walllist.Add(ele as Wall);
                            }
                        }
                    }
                    if (walllist.Count > 0) walls.AddRange(walllist);
                }

                //查找相交的基线
                double distance = double.MaxValue;
                Wall refwall = null;
                foreach (Wall wall in walls)
                {
                    Line wallline = (wall.Location as LocationCurve).Curve as Line;
                    if (wallline == null) continue;
                    // Both lines are cloned and made unbound so the intersection test treats them
                    // as infinite lines. Lines that are parallel give no result and are skipped.
                    Line wallcopyline = wallline.Clone() as Line;
                    wallcopyline.MakeUnbound();
                    Line lineCopy = line.Clone() as Line;
                    lineCopy.MakeUnbound();
                    IntersectionResultArray result;

                    //首先判断直线方向  动态点到墙体最近距离需要垂直方向
                    wallcopyline.Intersect(lineCopy, out result);
                    if (result == null) continue;
                    // Only walls whose direction is within 0.1 radian of a right angle to the
                    // movement line are considered, because the wall distance is measured along
                    // that line.
                    if (Math.Abs(line.Direction.AngleTo(wallline.Direction) - 1.570797) < 0.1 || Math.Abs(line.Direction.AngleTo(wallline.Direction) - 4.712391) < 0.1)
                    {
                        // This is the nearest point on the wall's location line, given
                        // diagonalPoint's Z through UniteZ before the distance is measured.
                        XYZ np = wallline.Project(diagonalPoint).XYZPoint;
                        np = np.UniteZ(diagonalPoint.Z);
                        // A wall whose line passes through diagonalPoint itself is skipped, so the
                        // point is not measured against a wall it already sits on.
                        if (np.DistanceTo(diagonalPoint) < 0.0001 || np.IsAlmostEqualTo(diagonalPoint))
                        {
                            continue;
                        }
                        if (np.DistanceTo(diagonalPoint) < distance)
                        {
                            distance = np.DistanceTo(diagonalPoint);
                            refwall = wall;
                        }
                    }
                }
                if (refwall != null)
                {
                    double righuus = refwall.Width / 2;
                    Line wallline = (refwall.Location as LocationCurve).Curve as Line;
                    XYZ np = wallline.Project(diagonalPoint).XYZPoint;
                    np = np.UniteZ(diagonalPoint.Z);
                    Line newline = Line.CreateBound(diagonalPoint, np);
                    // The offset is the distance to the wall line plus half the wall width plus
                    // 200 mm. For example, 1.5 ft to a 200 mm wall gives 1.5 + 0.328 + 0.656 =
                    // 2.484 ft.
                    sa = newline.Length + righuus + (200 / 304.8);
                }
                 newXYZ = diagonalPoint + line.Direction * sa;
            }
            catch (Exception ex) { JtException.ShowExceptionMessage(ex); }
            return newXYZ;
        }

        /// <summary>
        /// Needs the curves to be Lines. It removes matched curves from the caller's list, and
        /// returns null when fewer than two midpoint lines form, when they do not intersect, or on
        /// any error.
        /// </summary>
        public static XYZ GetRectangleCenter(this List<Curve> curves)
        {
            XYZ point = null;
            try
            {
               
                List<Line> lines = new List<Line>();

                //绘制长线
                for (int i = 0; i < curves.Count; i++)
                {
                    Line line1 = curves[i] as Line;
                    XYZ p = line1.GetEvaluate();
                    XYZ pn = null;
                    for (int j = 0; j < curves.Count; j++)
                    {
                        if (i == j) continue;
                        Line line2 = curves[j] as Line;
                        if (line1.IsParallel(line2))
                        {
                            pn = line2.GetEvaluate();
                            curves.Remove(curves[j]);
                            break;
                        }
                    }
                    if (pn != null)
                    {
                        Line newline = Line.CreateBound(p, pn);
                        lines.Add(newline);
                    }
                }
                // In a rectangle the two midpoint lines cross at its centre. For a 10 by 6
                // rectangle at the origin, (5,0)-(5,6) and (0,3)-(10,3) meet at (5,3).
                if (lines.Count > 1)
                {
                    IntersectionResultArray intersects;
                    lines[0].Intersect(lines[1], out intersects);
                    if (intersects != null)
                    {
                        point = intersects[0].XYZPoint;
                    }
                }

            }
            catch (Exception ex)
            { }

            return point;
        }
    }
    /// <summary>
    /// Sorts file names naturally, so that "a9" comes before "a10". Where there are no digits it
    /// falls back to an ordinal comparison of characters.
    /// </summary>
    public class FilesNameComparerClass : System.Collections.IComparer
    {
        /// <summary>
        /// 比较两个文件名的大小
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        int System.Collections.IComparer.Compare(object x, object y)
        {
            if (x == null || y == null)
                throw new System.ArgumentException("Parameters can't be null");
            // Arguments must be strings; any other object becomes null through as, and calling
            // ToCharArray on it then throws.
            string fileA = x as string;
            string fileB = y as string;
            char[] arr1 = fileA.ToCharArray();
            char[] arr2 = fileB.ToCharArray();
            int i = 0, j = 0;
            while (i < arr1.Length && j < arr2.Length)
            {
                // Digit runs are read at the same point in both names. For example, "a10" against
                // "a9" compares "10" with "9" after the 'a' and returns 1.
                if (System.Char.IsDigit(arr1[i]) && System.Char.IsDigit(arr2[j]))
                {
                    string s1 = "", s2 = "";
                    while (i < arr1.Length && System.Char.IsDigit(arr1[i]))
                    {
                        s1 += arr1[i];
                        i++;

                    }
                    while (j < arr2.Length && System.Char.IsDigit(arr2[j]))
                    {
                        s2 += arr2[j];
                        j++;
                    }
                    // Digit runs are compared by numeric value as text without leading zeros, so
                    // runs of any length work.
                    // Equal values such as "01" and "1" carry on to the next characters.
                    string t1 = s1.TrimStart('0'), t2 = s2.TrimStart('0');
                    int c = t1.Length != t2.Length ? t1.Length.CompareTo(t2.Length) : string.CompareOrdinal(t1, t2);
                    if (c > 0)
                    {
                        return 1;
                    }
                    if (c < 0)
                    {
                        return -1;
                    }
                }
                else
                {
                    // Outside digit runs, characters are compared by their code values, so the
                    // comparison is case-sensitive and 'B' sorts before 'a'.
                    if (arr1[i] > arr2[j])
                    {
                        return 1;
                    }
                    if (arr1[i] < arr2[j])
                    {
                        return -1;
                    }
                    i++;
                    j++;
                }
            }
            // When no difference is found, the longer character array sorts later. So "a01"
            // against "a1" matches in the loop and then returns 1 because it has 3 characters
            // against 2.
            if (arr1.Length == arr2.Length)
            {
                return 0;
            }
            else
            {
                return arr1.Length > arr2.Length ? 1 : -1;
            }
        }
    }
}
