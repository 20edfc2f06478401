// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
namespace Autodesk.Revit.DB
{
    /// <summary>The ids of the host's failures, by group.</summary>
    public static class BuiltInFailures
    {
        public static class CreationFailures
        {
            public static FailureDefinitionId CannotDrawWallsError { get; } = FailureDefinitionId.Named("CreationFailures.CannotDrawWallsError");
        }

        public static class CurveFailures
        {
            public static FailureDefinitionId LineTooShortError { get; } = FailureDefinitionId.Named("CurveFailures.LineTooShortError");
        }

        public static class CutFailures
        {
            public static FailureDefinitionId CannotCutJoinedElement { get; } = FailureDefinitionId.Named("CutFailures.CannotCutJoinedElement");
        }

        public static class EditingFailures
        {
            public static FailureDefinitionId ElementReversed { get; } = FailureDefinitionId.Named("EditingFailures.ElementReversed");
        }

        public static class InaccurateFailures
        {
            public static FailureDefinitionId InaccurateLine { get; } = FailureDefinitionId.Named("InaccurateFailures.InaccurateLine");

            public static FailureDefinitionId InaccurateRoomSeparation { get; } = FailureDefinitionId.Named("InaccurateFailures.InaccurateRoomSeparation");
        }

        public static class JoinElementsFailures
        {
            public static FailureDefinitionId CannotJoinElementsError { get; } = FailureDefinitionId.Named("JoinElementsFailures.CannotJoinElementsError");
        }

        public static class MEPFabricationFailures
        {
            public static FailureDefinitionId FabricationRodsConnectionChangedWarning { get; } = FailureDefinitionId.Named("MEPFabricationFailures.FabricationRodsConnectionChangedWarning");
        }

        public static class OverlapFailures
        {
            public static FailureDefinitionId DuplicateInstances { get; } = FailureDefinitionId.Named("OverlapFailures.DuplicateInstances");
        }

        public static class PipingFailures
        {
            public static FailureDefinitionId CannotCreateGeometryForPipe { get; } = FailureDefinitionId.Named("PipingFailures.CannotCreateGeometryForPipe");

            public static FailureDefinitionId DuctPipeModified { get; } = FailureDefinitionId.Named("PipingFailures.DuctPipeModified");
        }

        public static class RoomFailures
        {
            public static FailureDefinitionId CannotMakeRoomsGeometry { get; } = FailureDefinitionId.Named("RoomFailures.CannotMakeRoomsGeometry");

            public static FailureDefinitionId RoomNotEnclosed { get; } = FailureDefinitionId.Named("RoomFailures.RoomNotEnclosed");

            public static FailureDefinitionId RoomsInSameRegion { get; } = FailureDefinitionId.Named("RoomFailures.RoomsInSameRegion");
        }
    }
}
