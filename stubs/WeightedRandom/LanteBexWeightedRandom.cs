// Stands in for LanteBex's weighted random tool (LanteBex.Tools.Random.WeightedRandom): the same draw as
// MtC's (a key of a key -> weight table with probability weight / total weight; weight 0 never comes).
using System.Collections.Generic;

namespace LanteBex.Tools.Random
{
    public static class WeightedRandom
    {
        public static int GetInt(Dictionary<int, int> weights) => MtC.Tools.Random.WeightedRandom.GetInt(weights);
    }
}
