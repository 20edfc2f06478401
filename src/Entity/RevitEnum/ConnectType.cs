/*
 * Declares two small enums: wall connection modes (all, none, one side) with explicit values 0 to
 * 2, and curve direction (all, Inster, Out), whose Description attributes carry Chinese labels for
 * display.
 */
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.Entity.RevitEnum;
using ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.CellHelp.entity;

namespace ObnoRex.RevitCommon.Entity.RevitEnum
{
    #region 连接方式 枚举
    /// <summary>
    /// 墙体连接方式
    /// </summary>
    public enum ConnectType
    {
        All = 0,
        None = 1,
        Unilateral = 2
    }

    #endregion

    #region 曲线方向，枚举
    /// <summary>
    /// 曲线方向
    /// </summary>
    public enum CurveDirectionType
    {
        [Description("全部")]
        All = 0,
        [Description("内")]
        Inster = 1,
        [Description("外")]
        Out = 2
    }
    #endregion
}
