/*
 * Suppresses Revit failure messages raised when a transaction commits. HandleError attaches a new
 * WarningSwallower to a transaction's failure handling options. Revit then calls
 * PreprocessFailures, which resolves four known piping, fabrication and curve failures, deletes a
 * plain warning, and leaves other errors to Revit. HandleError has to run before the transaction
 * commits.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public class RevitWarSallHvacCommon
    {
        #region 取消警示弹窗
        public class WarningSwallower : IFailuresPreprocessor
        {
            public FailureProcessingResult PreprocessFailures(FailuresAccessor a)
            {
                IList<FailureMessageAccessor> failures = a.GetFailureMessages();

                // Each matching branch returns at once, so one call acts on at most one message. A
                // message with neither Error nor Warning severity and no matched id is skipped.
                foreach (FailureMessageAccessor f in failures)
                {
                    FailureDefinitionId id = f.GetFailureDefinitionId();
                    #region 邦定管路错误警示消除器

                    //邦定管路错误
                    if (id == BuiltInFailures.PipingFailures.CannotCreateGeometryForPipe)
                    {
                        a.ResolveFailure(f);
                        return FailureProcessingResult.ProceedWithCommit;
                    }

                    if (id == BuiltInFailures.PipingFailures.DuctPipeModified)
                    {
                        a.ResolveFailure(f);
                        return FailureProcessingResult.ProceedWithCommit;
                    }

                    //桥架门弹出
                    if (id == BuiltInFailures.MEPFabricationFailures.FabricationRodsConnectionChangedWarning)
                    {
                        a.ResolveFailure(f);
                        return FailureProcessingResult.ProceedWithCommit;
                    }
                    if (id == BuiltInFailures.CurveFailures.LineTooShortError)//弹出线太短的错误
                    {
                        a.ResolveFailure(f);
                        // This resolved failure returns Continue rather than ProceedWithCommit, so
                        // Revit carries on with its default handling.
                        return FailureProcessingResult.Continue;
                    }
                    #endregion
                    #region 第二层消除
                    //如果错误严重性很高，如果弹出无法消除的错误 程序后退
                    if (f.GetSeverity() == FailureSeverity.Error)
                    {
                        // An unmatched error is not resolved here. Continue hands it back to
                        // Revit's normal failure processing.
                        return FailureProcessingResult.Continue;
                    }
                    if (f.GetSeverity() == FailureSeverity.Warning)
                    {
                        a.DeleteWarning(f);
                        return FailureProcessingResult.ProceedWithCommit;
                    }
                    #endregion
                }

                // Reached when the list is empty or no branch matched any message.
                return FailureProcessingResult.Continue;

            }//total method

        } //total class WarningSwallower 
        #endregion 取消警示弹窗

        public static class RevitWarSallHvacCommonStatic
        {
            #region 警示取消
            /// <summary>
            /// 在代码中控制tran的提交方式，去除掉对应的警示
            /// </summary>
            /// <param name="transaction"></param>
            public static void HandleError(Transaction transaction)
            {
                FailureHandlingOptions options
                    = transaction.GetFailureHandlingOptions();
                // Failure messages are kept after a rollback instead of being cleared.
                options.SetClearAfterRollback(false);
                RevitWarSallHvacCommon.WarningSwallower swallower
                    = new RevitWarSallHvacCommon.WarningSwallower();
                //do nothing at all else just suppresses
                options.SetFailuresPreprocessor(swallower);
                // The edited options take effect only once they are set back on the transaction.
                transaction.SetFailureHandlingOptions(options);
            }
            #endregion
        }
    }
}
