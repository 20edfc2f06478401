/*
 * Selection filter for pipes that narrows the pick to all pipes, only non-horizontal ones or only
 * horizontal ones, depending on the condition passed to the constructor. Orientation is decided by
 * MepCurveCheck.IsHorizontal on the pipe cast to a MEP curve.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common;
namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.SelectionFilter
{
    public class PipeElementFilter : ISelectionFilter
    {
        /// <summary>
        /// Defaults to ALL, but the only constructor overwrites it; because it is public, it can be
        /// changed later and applies to the next check.
        /// </summary>
        public PipeFilterCondition pipeFilterCondition = PipeFilterCondition.ALL;
        public PipeElementFilter(PipeFilterCondition pp)
        {
            pipeFilterCondition = pp;
        }        
        
        public bool AllowElement(Element elem)
        {            
            // Non-pipe elements are always rejected, and a condition outside the three cases also
            // falls through to false.
            if (elem is Pipe)
            {
                switch (pipeFilterCondition)
                {
                    case PipeFilterCondition.ALL:
                        return true;                        
                    // VPIPE accepts any pipe that IsHorizontal rejects, not only strictly vertical
                    // ones.
                    case PipeFilterCondition.VPIPE:
                        bool iFlag = MepCurveCheck.IsHorizontal(elem as Autodesk.Revit.DB.MEPCurve);
                        if (iFlag==false)
                        {
                            return true;
                        }                        
                        else
                        {
                            return false;
                        }                        
                    case PipeFilterCondition.HPIPE:
                        bool iFlagH = MepCurveCheck.IsHorizontal(elem as Autodesk.Revit.DB.MEPCurve);
                        if (iFlagH == true)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }                        
                        
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the other filters, this accepts every reference, so sub-element picks are not
        /// restricted.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position) {
            return true;
        }
    }
}
