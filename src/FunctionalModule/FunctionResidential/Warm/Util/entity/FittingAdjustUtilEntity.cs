/*
 * Holds what FlipTee records for one tee connector: TeeConnector is the tee's own connector, while
 * Connector and ElementId name the neighbor connector and its owner, both left null when the tee
 * connector was free.
 */
using Autodesk.Revit.DB;
using System;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Util.entity
{
    public class FittingAdjustUtilEntity
    {
        int index;

        ElementId elementId;

        Connector connector;

        Connector teeConnector;


        MEPCurve firstMep;

        public ElementId ElementId { get => elementId; set => elementId = value; }
        public Connector Connector { get => connector; set => connector = value; }
        public Connector TeeConnector { get => teeConnector; set => teeConnector = value; }
        public int Index { get => index; set => index = value; }
        public MEPCurve FirstMep { get => firstMep; set => firstMep = value; }
    }
}
