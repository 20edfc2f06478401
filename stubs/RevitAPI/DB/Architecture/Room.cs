// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;

namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>
    /// A room: a region of a level enclosed by walls and room separation lines. Its name is the parameter 名称
    /// (ROOM_NAME), its number the parameter 编号; <see cref="Name"/> gives both ("name number").
    /// </summary>
    public class Room : SpatialElement
    {
        /// <summary>The name of the number parameter.</summary>
        internal const string NumberParameter = "编号";

        internal Room()
        {
            AddParameter(BuiltInParameter.ROOM_NAME, string.Empty);
            AddParameter(NumberParameter, ParameterType.Text, string.Empty);
            AddParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, string.Empty);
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

        /// <summary>Whether the point lies in the room's volume (its plan region, from its level up to its height).</summary>
        public bool IsPointInRoom(XYZ point)
        {
            throw new NotImplementedException("Room.IsPointInRoom");
        }
    }
}
