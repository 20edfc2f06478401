// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>
    /// A room: the region of its level round its location point that walls and room separation lines enclose
    /// (see <see cref="SpatialElement"/>), from the level up to its height (ROOM_HEIGHT, 8 ft unless set). Its
    /// name is the parameter 名称 (ROOM_NAME), its number the parameter 编号; <see cref="Name"/> gives both
    /// ("name number").
    /// </summary>
    public class Room : SpatialElement
    {
        /// <summary>The name of the number parameter.</summary>
        internal const string NumberParameter = "编号";

        /// <summary>The height of a new room (the host's default limit offset, 8 ft).</summary>
        internal const double DefaultHeight = 8.0;

        internal Room()
        {
            AddParameter(BuiltInParameter.ROOM_NAME, string.Empty);
            AddParameter(NumberParameter, ParameterType.Text, string.Empty);
            AddParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, string.Empty);
            AddParameter(BuiltInParameter.ROOM_HEIGHT, DefaultHeight);
        }

        /// <summary>The name and the number, as the host shows them; setting it sets the name.</summary>
        public override string Name
        {
            get
            {
                string name = get_Parameter(BuiltInParameter.ROOM_NAME).AsString() ?? string.Empty;
                string number = LookupParameter(NumberParameter)?.AsString();
                return string.IsNullOrEmpty(number) ? name : name + " " + number;
            }
            set
            {
                get_Parameter(BuiltInParameter.ROOM_NAME).Set(value ?? throw new ArgumentNullException(nameof(value)));
            }
        }

        internal override double Height => get_Parameter(BuiltInParameter.ROOM_HEIGHT)?.AsDouble() ?? DefaultHeight;

        /// <summary>
        /// Whether the point lies in the room's volume: inside its region in plan (a point on the boundary, such as
        /// one on a wall face, is not) and from its level up to its height, both included. False for a room that
        /// is not enclosed or redundant.
        /// </summary>
        public bool IsPointInRoom(XYZ point)
        {
            if (point == null)
            {
                throw new ArgumentNullException(nameof(point));
            }
            RoomRegions.Region region = RoomRegions.RegionOf(this, SpatialElementBoundaryLocation.Finish);
            if (region == null || point.Z < BaseElevation - RoomRegions.Tolerance
                || point.Z > BaseElevation + Height + RoomRegions.Tolerance)
            {
                return false;
            }
            return region.Contains(point.X, point.Y, RoomRegions.Tolerance);
        }
    }
}
