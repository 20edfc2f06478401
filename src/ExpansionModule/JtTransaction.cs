/*
 * Configures a Transaction so failures go to an ErrorWarningProcessor and are not cleared after a
 * rollback; call it after Start and before Commit.
 */
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon;

namespace ObnoRex.RevitCommon.ExpansionModule;

public static class JtTransaction
{
    public static void HandleError(this Transaction transaction)
    {
        var failOpt = transaction.GetFailureHandlingOptions();
        failOpt.SetClearAfterRollback(false);
        var errPro = new ErrorWarningProcessor();
        failOpt.SetFailuresPreprocessor(errPro);
        transaction.SetFailureHandlingOptions(failOpt);
    }
}
