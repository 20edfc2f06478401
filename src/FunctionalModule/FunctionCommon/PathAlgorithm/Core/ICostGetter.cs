/*
 * Supplies integer move costs for a path search, either from a grid location alone or from a
 * current node plus the next cell, for a given move direction.
 */
using ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Entity;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionCommon.PathAlgorithm.Core
{
    public interface ICostGetter
    {
        int GetCost(AstairUV currentNodeLoaction, CompassDirections moveDirection);
        int GetCost(AStarNode currentNode, AstairUV nextCell, CompassDirections moveDirection);
    }
}
