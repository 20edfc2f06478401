using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Core;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity
{
    /// <summary>
    /// 网格搜索的节点：沿 Direction 进入的格子，到达它的代价、拐弯次数及上一节点
    /// </summary>
    public class AStarNode
    {
        public AStarNode(AstairUV location, CompassDirections direction, AStarNode parent, int cost, int turns)
        {
            Location = location;
            Direction = direction;
            Parent = parent;
            Cost = cost;
            Turns = turns;
        }

        /// <summary>
        /// 所在格子
        /// </summary>
        public AstairUV Location { get; }

        /// <summary>
        /// 进入该格子的方向（起点为 NotSet）
        /// </summary>
        public CompassDirections Direction { get; }

        /// <summary>
        /// 上一节点
        /// </summary>
        public AStarNode Parent { get; }

        /// <summary>
        /// 自起点的步长代价（每走一格 10）
        /// </summary>
        public int Cost { get; }

        /// <summary>
        /// 自起点的拐弯次数
        /// </summary>
        public int Turns { get; }
    }
}
