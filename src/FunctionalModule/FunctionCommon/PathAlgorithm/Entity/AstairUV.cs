namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// Virtual position of a grid cell: U is the column (along X), V is the row (along Y), both from 0
    /// at the lower-left corner of the map.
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
