/*
 * Lets a Revit transaction go on to commit past a fixed set of known failures when this class is
 * set as its failures preprocessor. PreprocessFailures walks the failure messages in order and
 * acts on the first one it can handle. Listed ids are either resolved with their default
 * resolution or deleted as warnings, and any other warning is deleted too. After handling one
 * message it returns ProceedWithCommit at once, so later messages are not looked at in that call.
 * The first unlisted error returns Continue and leaves the failures to Revit's normal processing,
 * as does a list where nothing is handled.
 */
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon
{
    public class ErrorWarningProcessor : IFailuresPreprocessor
    {
        public FailureProcessingResult PreprocessFailures(FailuresAccessor a)
        {
            System.Collections.Generic.IList<FailureMessageAccessor> failures = a.GetFailureMessages();
            foreach (FailureMessageAccessor failure in failures)
            {
                FailureDefinitionId id = failure.GetFailureDefinitionId();

                // Id checks run before the severity checks, so a listed id is handled the listed
                // way whatever its severity; ResolveFailure applies the failure's default
                // resolution.
                if (id == BuiltInFailures.JoinElementsFailures.CannotJoinElementsError)
                {
                    a.ResolveFailure(failure);
                    return FailureProcessingResult.ProceedWithCommit;
                }

                if (id == BuiltInFailures.CreationFailures.CannotDrawWallsError)
                {
                    a.ResolveFailure(failure);
                    return FailureProcessingResult.ProceedWithCommit;
                }

                //图元剪切失败
                if (id == BuiltInFailures.CutFailures.CannotCutJoinedElement)
                {
                    a.ResolveFailure(failure);
                    return FailureProcessingResult.ProceedWithCommit;
                }

                //删除重复警告-创建实例
                if (id == BuiltInFailures.OverlapFailures.DuplicateInstances)
                {
                    a.DeleteWarning(failure);
                    return FailureProcessingResult.ProceedWithCommit;
                }

                //线不准确
                if (id == BuiltInFailures.InaccurateFailures.InaccurateLine)
                {
                    a.DeleteWarning(failure);
                    return FailureProcessingResult.ProceedWithCommit;
                }

                //某些房间在分隔线之外或与其相交
                if (id == BuiltInFailures.InaccurateFailures.InaccurateRoomSeparation)
                {
                    a.DeleteWarning(failure);
                    return FailureProcessingResult.ProceedWithCommit;
                }

                //房间未闭合
                if (id == BuiltInFailures.RoomFailures.RoomNotEnclosed)
                {
                    a.DeleteWarning(failure);
                    return FailureProcessingResult.ProceedWithCommit;
                }

                //房间位于相同的区域
                if (id == BuiltInFailures.RoomFailures.RoomsInSameRegion)
                {
                    a.ResolveFailure(failure);
                    return FailureProcessingResult.ProceedWithCommit;
                }

                //房间体积计算警告
                if (id == BuiltInFailures.RoomFailures.CannotMakeRoomsGeometry)
                {
                    a.DeleteWarning(failure);
                    return FailureProcessingResult.ProceedWithCommit;
                }


                //已自动更正反转图元
                if (id == BuiltInFailures.EditingFailures.ElementReversed)
                {
                    a.ResolveFailure(failure);
                    return FailureProcessingResult.ProceedWithCommit;
                }


                // Fallback for any unlisted id: a plain warning is deleted and the commit goes
                // ahead.
                if (failure.GetSeverity() == FailureSeverity.Warning)
                {
                    a.DeleteWarning(failure);
                    return FailureProcessingResult.ProceedWithCommit;
                }
                else if (failure.GetSeverity() == FailureSeverity.Error)
                {
                    // An unlisted error ends the loop, so messages after it are not examined even
                    // if their ids are listed.
                    return FailureProcessingResult.Continue;
                }
            }
            // Reached for an empty list, or when every message has a severity other than Warning
            // or Error.
            return FailureProcessingResult.Continue;
        }
    }
}
