/*
 * Static helpers for water fixtures and other family instances: placing non-structural instances
 * at a level with an optional elevation offset, finding piping connectors on fixtures and
 * manifolds by system type, and reading a door or window's width and placement line. GetDoorLine
 * calls GetDoorWidth for ordinary doors and treats a width of -1 as "not found". The two placement
 * methods treat an offset of -1 as "leave unchanged". Placement changes the model, so it needs an
 * open Revit transaction, while the other methods only read.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using ObnoRex.RevitCommon.ExpansionModule;
using System;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water
{
    /// <summary>
    /// 族实例，方法的集合。
    /// </summary>
    public static class WaterFamilyInstance
    {
        /// <summary>
        /// 创建族实例。
        /// </summary>
        /// <param name="Doc">项目文档</param>
        /// <param name="point">放置点</param>
        /// <param name="symbol">族类型</param>
        /// <param name="element">表示从中放置的元素(一般用于管线附着设备等)</param>
        /// <param name="level">标高</param>
        /// <param name="offset">标高偏移</param>
        /// <returns>FamilyInstance，新创建的族实例</returns>
        public static FamilyInstance CreateFamilyInstance(Document Doc, XYZ point, FamilySymbol symbol, Element element, Level level, double offset = -1)
        {
            FamilyInstance returnTag = null;
            // The overload that takes a host element places the instance on element at point,
            // associated with level, and always as non-structural.
            returnTag = Doc.Create.NewFamilyInstance(point, symbol, element, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            // -1 means "do not set an offset", so an offset of exactly -1 can never be applied;
            // any other value, including 0, is passed to WaterElement.SetEmentOffset.
            if (offset != -1)
            {
                WaterElement.SetEmentOffset(returnTag, offset);
            }
            return returnTag;
        }
        /// <summary>
        /// 获取管路类或管路附件类族实例中，符合指定条件的连接件。
        /// </summary>
        /// <param name="instance">管路类或管路附件类族实例</param>
        /// <param name="typeCon">查找类型
        /// 1：给水，没找到洗脸盆返回null;
        /// 2：排水，没找到下水弯返回null;
        /// 3：通气，没找到二通插头等返回null;
        /// 其他，随机获取一根类型包含管路的连接件</param>
        /// <returns>连接件</returns>
        public static Connector GetInstanceConnector(this FamilyInstance instance, int typeCon = 1)
        {
            Connector con = null;
            ConnectorSet connectorSet = instance.MEPModel.ConnectorManager.Connectors;
            if (connectorSet != null && connectorSet.Size > 0)
            {
                foreach (Connector item in connectorSet)
                {
                    // Only piping connectors that have a description are considered in every mode;
                    // duct, electrical and description-less connectors are skipped.
                    if (item.Domain != Domain.DomainPiping || item.Description == null)
                        continue;
                    PipeSystemType pipeSystem = item.PipeSystemType;
                    FlowDirectionType direction = item.Direction;
                    // Modes 1 to 3 stop at the first match, and UndefinedSystemType counts as a
                    // match in each, so an unclassified connector can be returned ahead of a
                    // properly typed one later in the set.
                    if (typeCon == 1)
                    {
                        if (pipeSystem == PipeSystemType.DomesticColdWater
                            || pipeSystem == PipeSystemType.UndefinedSystemType
                            )
                        {
                            con = item;
                            break;
                        }
                        else
                        {
                            con = null;
                        }
                    }
                    else if (typeCon == 2)
                    {
                        if (pipeSystem == PipeSystemType.Sanitary
                            || pipeSystem == PipeSystemType.UndefinedSystemType)
                        {
                            con = item;
                            break;
                        }
                        else
                        {
                            con = null;
                        }
                    }
                    else if (typeCon == 3)
                    {
                        // Vent mode also requires flow direction Out; a vent connector with any
                        // other direction is not returned.
                        if ((direction == FlowDirectionType.Out && pipeSystem == PipeSystemType.Vent)
                           || (direction == FlowDirectionType.Out && pipeSystem == PipeSystemType.UndefinedSystemType))
                        {
                            con = item;
                            break;
                        }
                        else
                        {
                            con = null;
                        }
                    }
                    else
                    {
                        // There is no break here, so for any other code con is overwritten on each
                        // pass and the last qualifying piping connector in iteration order is
                        // returned.
                        con = item;
                    }
                }
            }
            else
            {
                con = null;
            }
            return con;
        }
        /// <summary>
        /// 获取门窗的直线位置。
        /// </summary>
        /// <param name="door">门窗</param>
        /// <returns>直线位置</returns>
        public static Line GetDoorLine(this FamilyInstance door)
        {
            Line line = null;
            // Families whose name contains 门联窗 take their line from their geometry; all other
            // families build it from location point and width.
            if (door.Symbol.FamilyName.Contains("门联窗"))
            {
                double maxLenth = double.MinValue;
                // Fine detail with non-visible objects included, so the family's line geometry is
                // available to choose from.
                Options option = new Options();
                option.ComputeReferences = true;
                option.DetailLevel = ViewDetailLevel.Fine;
                option.IncludeNonVisibleObjects = true;
                GeometryElement ge = door.get_Geometry(option);
                foreach (var item in ge)
                {
                    // Only lines nested in a GeometryInstance are examined, already in project
                    // coordinates via GetInstanceGeometry; lines at the top level of ge are
                    // ignored.
                    if (item is GeometryInstance)
                    {
                        GeometryElement geomInstance = (item as GeometryInstance).GetInstanceGeometry();
                        foreach (var item1 in geomInstance)
                        {
                            if (item1 is Line)
                            {
                                Line lineTemp = item1 as Line;
                                // The first test always holds for a unit direction, so in effect
                                // lines with |Z| of at least 0.99, which are near-vertical, are
                                // skipped.
                                if (lineTemp.Direction.Z <= 1.0
                                    && 0.99 <= Math.Abs(lineTemp.Direction.Z))
                                {
                                    continue;
                                }
                                // The longest remaining line wins; if none qualifies, line stays
                                // null.
                                if (lineTemp.Length > maxLenth)
                                {
                                    maxLenth = lineTemp.Length;
                                    line = lineTemp;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                XYZ doorLoc = (door.Location as LocationPoint).Point;
                double doorWidth = GetDoorWidth(door);
                // -1 means neither width parameter was found, and null is returned.
                if (doorWidth != -1)
                {
                    var handDir = door.HandOrientation;
                    // Each end is GetExtendPoint of the location point by half the width, one
                    // along HandOrientation and one against it; a width of 3 ft gives 1.5 ft to
                    // each side.
                    line = Line.CreateBound(doorLoc.GetExtendPoint(handDir, doorWidth / 2), doorLoc.GetExtendPoint(handDir.Negate(), doorWidth / 2));
                }
            }
            return line;
        }
        /// <summary>
        /// 创建族实例。
        /// </summary>
        /// <param name="Doc">项目文档</param>
        /// <param name="point">放置点</param>
        /// <param name="symbol">类型</param>
        /// <param name="level">标高</param>
        /// <param name="offset">标高偏移</param>
        /// <returns>FamilyInstance，新创建的族实例</returns>
        public static FamilyInstance CreateInstance(Document Doc, XYZ point, FamilySymbol symbol, Level level, double offset = -1)
        {
            FamilyInstance returnTag = null;
            // Unlike CreateFamilyInstance, no host element is passed, so the instance is placed
            // only relative to level.
            returnTag = Doc.Create.NewFamilyInstance(point, symbol, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            if (offset != -1)
            {
                // The offset is written directly to the instance elevation parameter in Revit
                // internal units, with the same -1 rule as CreateFamilyInstance.
                Parameter paraOffset = returnTag.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM);
                paraOffset.Set(offset);
            }
            return returnTag;
        }
        /// <summary>
        /// 获取门窗的宽度。
        /// </summary>
        /// <param name="door">门窗</param>
        /// <returns>门窗的宽度</returns>
        public static double GetDoorWidth(this FamilyInstance door)
        {
            double returnTag = -1;
            Parameter pa = null;
            // Width is read from the type, not the instance, so a width set on the instance itself
            // is not seen.
            pa = door.Symbol.get_Parameter(BuiltInParameter.DOOR_WIDTH);
            if (pa == null)//针对幕墙门参数位置相同
            {
                pa = door.Symbol.get_Parameter(BuiltInParameter.CASEWORK_WIDTH);
            }
            if (pa != null)
            {
                // AsDouble returns Revit internal units (feet), which GetDoorLine uses directly as
                // a length.
                returnTag = pa.AsDouble();
            }
            return returnTag;
        }
        /// <summary>
        /// 获取集水器族实例中，符合指定条件的连接件。
        /// </summary>
        /// <param name="manifoldInstance">集水器族实例</param>
        /// <param name="typeCon">查找类型
        /// 1:给水，没找到返回null;
        /// 2:排水，没找到返回null;
        /// 其他，返回null</param>
        /// <returns>连接件</returns>
        public static Connector GetManifoldConnector(this FamilyInstance manifoldInstance, int typeCon = 1)
        {
            Connector con = null;
            foreach (Connector item in manifoldInstance.MEPModel.ConnectorManager.Connectors)
            {
                // Connectors are selected by radius, which must equal MmToFoot(10) exactly; any
                // other connector is ignored whatever its system type.
                if (item.Radius == JtUnitConversion.MmToFoot(10))
                {
                    PipeSystemType pipeSystem = item.PipeSystemType;
                    FlowDirectionType direction = item.Direction;
                    // Neither mode checks direction, and for any typeCon other than 1 or 2 nothing
                    // assigns con, so null is returned.
                    if (typeCon == 1)
                    {
                        if (pipeSystem == PipeSystemType.DomesticColdWater
                            || pipeSystem == PipeSystemType.UndefinedSystemType
                            )
                        {
                            con = item;
                            break;
                        }
                    }
                    else if (typeCon == 2)
                    {
                        if (pipeSystem == PipeSystemType.Sanitary
                            || pipeSystem == PipeSystemType.UndefinedSystemType)
                        {
                            con = item;
                            break;
                        }
                    }
                }
            }
            return con;
        }
    }
}
