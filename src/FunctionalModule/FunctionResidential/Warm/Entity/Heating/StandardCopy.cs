namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Entity.Heating
{
    /// <summary>
    /// 标准层复制
    /// </summary>
    public class StandardCopy
    {
    }
}
