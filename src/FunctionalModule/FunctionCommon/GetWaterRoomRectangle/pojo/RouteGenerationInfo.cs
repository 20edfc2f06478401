/*
 * Plain data holders for the water-room route-generation and polygon code, with no behaviour
 * beyond storing what constructors and callers assign. RouteGenerationInfo bundles a water room, a
 * hot room, related rooms, two lists of SystemWall tags and output curves.
 * RouteGenerationResultInfo pairs one point with a string and curve lists. Four of those, plus
 * curves, make up a RouteGenerationMethodInfo, while RouteGenerationPointsInfo holds two lists of
 * them. SystemWall tags either a wall or a room with a system name. Lists are stored by reference,
 * so callers and these objects share the same list instances.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.GetWaterRoomRectangle.pojo
{
    public class RouteGenerationInfo
    {
        public RouteGenerationInfo(Autodesk.Revit.DB.Architecture.Room waterRoom, Autodesk.Revit.DB.Architecture.Room hotRoom, List<Autodesk.Revit.DB.Architecture.Room> allWaterRoom, List<SystemWall> walls, List<SystemWall> hotSystem)
        {
            // The walls argument lands in waterSystems and hotSystem in hotSystems; passing null
            // replaces the default empty list with null.
            this.waterSystems = walls;
            this.hotRoom = hotRoom;
            this.waterRoom = waterRoom;
            this.hotSystems = hotSystem;
            this.allWaterRoom = allWaterRoom;
        }
        /// <summary>
        /// Leaves rooms and the two curves null, while every list field still starts as an empty
        /// list from its initializer.
        /// </summary>
        public RouteGenerationInfo()
        {

        }
        public Autodesk.Revit.DB.Architecture.Room waterRoom { get; set; }
        public Autodesk.Revit.DB.Architecture.Room hotRoom { get; set; }
        public List<Autodesk.Revit.DB.Architecture.Room> allWaterRoom = new List<Autodesk.Revit.DB.Architecture.Room>();
        public List<SystemWall> waterSystems = new List<SystemWall>();
        public List<SystemWall> hotSystems = new List<SystemWall>();
        public Autodesk.Revit.DB.Curve waterLine { get; set; }
        public Autodesk.Revit.DB.Curve hotLine { get; set; }
        /// <summary>
        /// Starts empty and is set by no constructor here, so callers fill it after construction.
        /// </summary>
        public List<RouteGenerationResultInfo> routeGenerationResultInfos = new List<RouteGenerationResultInfo>();
        public List<Autodesk.Revit.DB.Curve> resultCurve = new List<Autodesk.Revit.DB.Curve>();
        public List<Autodesk.Revit.DB.Curve> publicRoomCurves = new List<Autodesk.Revit.DB.Curve>();
    }

    public class RouteGenerationMethodInfo
    {
        public RouteGenerationMethodInfo(List<Room> rooms, RouteGenerationResultInfo point1, RouteGenerationResultInfo point2, RouteGenerationResultInfo point3, RouteGenerationResultInfo point4, List<Curve> curves)
        {
            this.rooms = rooms;
            this.point1 = point1;
            this.point2 = point2;
            this.point3 = point3;
            this.point4 = point4;
            this.curves = curves;
        }
        /// <summary>
        /// Unlike the overload above, rooms stays null; neither constructor sets Doc.
        /// </summary>
        public RouteGenerationMethodInfo( RouteGenerationResultInfo point1, RouteGenerationResultInfo point2, RouteGenerationResultInfo point3, RouteGenerationResultInfo point4, List<Curve> curves)
        {
            this.point1 = point1;
            this.point2 = point2;
            this.point3 = point3;
            this.point4 = point4;
            this.curves = curves;
        }
        public Document Doc { get; set; }
        public List<Room> rooms { get; set; }
        public RouteGenerationResultInfo point1 { get; set; }
        public RouteGenerationResultInfo point2 { get; set; }
        public RouteGenerationResultInfo point3 { get; set; }
        public RouteGenerationResultInfo point4 { get; set; }
        /// <summary>
        /// The empty default is overwritten by whichever list a constructor receives, so it may end
        /// up null or shared with the caller.
        /// </summary>
        public List<Curve> curves = new List<Curve>();

    }
    public class RouteGenerationResultInfo
    {
        public RouteGenerationResultInfo(Autodesk.Revit.DB.XYZ point, string major, List<Autodesk.Revit.DB.Curve> curves)
        {
            this.point = point;
            this.major = major;
            this.curves = curves;


        }
        /// <summary>
        /// Without a curves argument, curves keeps its own empty list instead of a caller's list.
        /// </summary>
        public RouteGenerationResultInfo(Autodesk.Revit.DB.XYZ point, string major)
        {
            this.point = point;
            this.major = major;
        }
        public RouteGenerationResultInfo()
        {

        }
        public Autodesk.Revit.DB.XYZ point { get; set; }
        public string major { get; set; }
        public List<Autodesk.Revit.DB.Curve> curves = new List<Autodesk.Revit.DB.Curve>();
        /// <summary>
        /// No constructor touches routeCurves, so it always begins as an empty list.
        /// </summary>
        public List<Autodesk.Revit.DB.Curve> routeCurves = new List<Autodesk.Revit.DB.Curve>();

    }
    public class RouteGenerationPointsInfo
    {
        public RouteGenerationPointsInfo()
        {

        }
        public List<RouteGenerationResultInfo> xYZs1 = new List<RouteGenerationResultInfo>();
        public List<RouteGenerationResultInfo> xYZs2 = new List<RouteGenerationResultInfo>();
    }

    public class SpecificationInfo
    {
        public SpecificationInfo(Autodesk.Revit.DB.Architecture.Room room, List<SystemWall> specificationInfos)
        {
            this.room = room;
            this.hotRoom = hotRoom;
            this.allWaterRoom = allWaterRoom;
            this.specificationInfos = specificationInfos;
        }
        /// <summary>
        /// The four-argument form sets room, hotRoom, allWaterRoom and specificationInfos directly
        /// from its arguments.
        /// </summary>
        public SpecificationInfo(Autodesk.Revit.DB.Architecture.Room room, Autodesk.Revit.DB.Architecture.Room hotRoom, List<Autodesk.Revit.DB.Architecture.Room> allWaterRoom, List<SystemWall> specificationInfos)
        {
            this.room = room;
            this.hotRoom = hotRoom;
            this.allWaterRoom = allWaterRoom;
            this.specificationInfos = specificationInfos;
        }
        public Autodesk.Revit.DB.Architecture.Room room { get; set; }
        public Autodesk.Revit.DB.Architecture.Room hotRoom { get; set; }
        public List<Autodesk.Revit.DB.Architecture.Room> allWaterRoom = new List<Autodesk.Revit.DB.Architecture.Room>();
        public List<SystemWall> specificationInfos = new List<SystemWall>();
    }
    /// <summary>
    /// Each constructor sets only one of wall or room and leaves the other null, so readers must
    /// check which one is present.
    /// </summary>
    public class SystemWall
    {
        public SystemWall(string systemName, Autodesk.Revit.DB.Wall wall)
        {
            this.systemName = systemName;
            this.wall = wall;
        }
        public SystemWall(string systemName, Autodesk.Revit.DB.Architecture.Room room)
        {
            this.systemName = systemName;
            this.room = room;
        }
        public string systemName { get; set; }
        public Autodesk.Revit.DB.Wall wall { get; set; }
        public Autodesk.Revit.DB.Architecture.Room room { get; set; }

    }

    public class WaterRoomPolygon
    {
        public Autodesk.Revit.DB.Architecture.Room room { get; set; }
        public List<Autodesk.Revit.DB.Architecture.Room> rooms = new List<Autodesk.Revit.DB.Architecture.Room>();
        /// <summary>
        /// Two levels of string keys lead to a curve list; nothing here fills it, and it starts
        /// empty.
        /// </summary>
        public Dictionary<string, Dictionary<string, List<Curve>>> typePolygon = new Dictionary<string, Dictionary<string, List<Curve>>>();

    }

}
