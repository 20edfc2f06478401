namespace ObnoRex.RevitCommon.Hook
{
    /// <summary>
    /// 通用的钩子操作接口
    /// </summary>
    public interface IHook
    {
        /// <summary>
        /// 安装钩子
        /// </summary>
        void Install();

        /// <summary>
        /// 卸载钩子
        /// </summary>
        void Uninstall();
    }
}
