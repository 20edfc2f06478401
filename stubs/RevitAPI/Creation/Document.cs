// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    /// <summary>Makes new elements in a document (<see cref="DB.Document.Create"/>).</summary>
    public class Document
    {
        internal Document(DB.Document document)
        {
            OwnerDocument = document;
        }

        /// <summary>The document the new elements go into.</summary>
        internal DB.Document OwnerDocument { get; }

        /// <summary>A line (or arc) drawn in the view only.</summary>
        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
        {
            throw new NotImplementedException("Document.NewDetailCurve");
        }

        /// <summary>A model curve on the sketch plane.</summary>
        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane)
        {
            throw new NotImplementedException("Document.NewModelCurve");
        }

        /// <summary>Room separation lines along the curves, on the sketch plane of the plan view.</summary>
        public ModelCurveArray NewRoomBoundaryLines(SketchPlane sketchPlane, CurveArray curves, View view)
        {
            throw new NotImplementedException("Document.NewRoomBoundaryLines");
        }

        /// <summary>A room on the level at the point, bounded by the region that walls and separation lines enclose.</summary>
        public Room NewRoom(Level level, UV point)
        {
            throw new NotImplementedException("Document.NewRoom");
        }

        /// <summary>A room in the circuit of a plan topology (the room given, or a new one when null).</summary>
        public Room NewRoom(Room room, PlanCircuit circuit)
        {
            throw new NotImplementedException("Document.NewRoom");
        }

        /// <summary>A tag of the room at the point in the view.</summary>
        public RoomTag NewRoomTag(LinkElementId roomId, UV point, ElementId viewId)
        {
            throw new NotImplementedException("Document.NewRoomTag");
        }

        /// <summary>An instance of the symbol at the point on the level.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            throw new NotImplementedException("Document.NewFamilyInstance");
        }

        /// <summary>An instance of the symbol at the point in the host (a door or window in a wall).</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
        {
            throw new NotImplementedException("Document.NewFamilyInstance");
        }

        /// <summary>An instance of a line-based symbol along the curve on the level.</summary>
        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            throw new NotImplementedException("Document.NewFamilyInstance");
        }

        /// <summary>A group of the elements.</summary>
        public Group NewGroup(ICollection<ElementId> elementIds)
        {
            throw new NotImplementedException("Document.NewGroup");
        }

        /// <summary>A floor of the outline on the level.</summary>
        public Floor NewFloor(CurveArray profile, FloorType floorType, Level level, bool structural, XYZ normal)
        {
            throw new NotImplementedException("Document.NewFloor");
        }

        /// <summary>A dimension in the view along the line between the references.</summary>
        public Dimension NewDimension(View view, Line line, ReferenceArray references)
        {
            throw new NotImplementedException("Document.NewDimension");
        }

        /// <summary>An elbow joining the two connectors.</summary>
        public FamilyInstance NewElbowFitting(Connector connector1, Connector connector2)
        {
            throw new NotImplementedException("Document.NewElbowFitting");
        }

        /// <summary>A tee: the first two connectors run straight through, the third is the branch.</summary>
        public FamilyInstance NewTeeFitting(Connector connector1, Connector connector2, Connector connector3)
        {
            throw new NotImplementedException("Document.NewTeeFitting");
        }

        /// <summary>A cross: connectors 1-2 and 3-4 are the two straight runs.</summary>
        public FamilyInstance NewCrossFitting(Connector connector1, Connector connector2, Connector connector3, Connector connector4)
        {
            throw new NotImplementedException("Document.NewCrossFitting");
        }

        /// <summary>A union joining two collinear connectors.</summary>
        public FamilyInstance NewUnionFitting(Connector connector1, Connector connector2)
        {
            throw new NotImplementedException("Document.NewUnionFitting");
        }
    }
}
