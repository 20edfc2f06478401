namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// 格子的虚拟坐标：U 为列号（X 方向），V 为行号（Y 方向），自地图左下角从 0 起
    /// </summary>
    public class AstairUV
    {
        public AstairUV(int u, int v)
        {
            U = u;
            V = v;
        }

        /// <summary>
        /// 列号（X 方向）
        /// </summary>
        public int U { get; set; }

        /// <summary>
        /// 行号（Y 方向）
        /// </summary>
        public int V { get; set; }
    }
}
