/*
 * Installs a failures preprocessor on a transaction so that commit goes ahead despite warnings or
 * errors. HandleError must run after the transaction starts and before it commits.
 * WarningSwallower then runs during commit, deleting a warning or asking Revit to resolve the
 * errors, and lets the commit proceed.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public class ErrorScreen
    {
        /// <summary>
        /// 拾取项目文件中的警告信息并处理
        /// </summary>
        public static class RevitWarSall
        {
            /// <summary>
            /// 使用方法：在事务（Transaction New）之后开始，在事务（.Commit）之前添加代码。
            /// </summary>
            /// <param name="transaction"></param>
            public static void HandleError(Transaction transaction)
            {
                FailureHandlingOptions fo = transaction.GetFailureHandlingOptions();
                // Failures are not cleared if the transaction is rolled back.
                fo.SetClearAfterRollback(false);
                WarningSwallower ws = new WarningSwallower();
                fo.SetFailuresPreprocessor(ws);
                transaction.SetFailureHandlingOptions(fo);
            }
        }
        /// <summary>
        /// 警告吞噬器
        /// </summary>
        public class WarningSwallower : IFailuresPreprocessor
        {
            /// <summary>
            /// 如果存在警告则删除并提交，如果存在错误信息，则尝试自动解决所有错误后提交。
            /// </summary>
            /// <param name="a"></param>
            /// <returns></returns>
            public FailureProcessingResult PreprocessFailures(FailuresAccessor a)
            {
                IList<FailureMessageAccessor> fmas = a.GetFailureMessages();
                foreach (FailureMessageAccessor fma in fmas)
                {
                    FailureDefinitionId failID = fma.GetFailureDefinitionId();

                    // A warning is deleted and commit proceeds.
                    if (fma.GetSeverity() == FailureSeverity.Warning)
                    {
                        a.DeleteWarning(fma);
                        return FailureProcessingResult.ProceedWithCommit;
                    }

                    if (fma.GetSeverity() == FailureSeverity.Error)
                    {
                        // On an error, every error-severity message is passed to ResolveFailures
                        // in one call, which applies each failure's default resolution before
                        // commit.
                        var errorList = a.GetFailureMessages(FailureSeverity.Error).ToList();
                        if (errorList.Count > 0)
                        {
                            a.ResolveFailures(errorList);
                            return FailureProcessingResult.ProceedWithCommit;
                        }
                        return FailureProcessingResult.ProceedWithCommit;
                    }
                }
                // With no messages to act on, Continue leaves Revit's normal failure handling in
                // place.
                return FailureProcessingResult.Continue;
            }
        }
    }
}
