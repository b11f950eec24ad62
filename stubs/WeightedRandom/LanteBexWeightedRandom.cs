// Stands in for LanteBex's weighted random tool (LanteBex.Tools.Random.WeightedRandom): draws a key of a
// key -> weight table with probability weight / total weight; keys of weight 0 or less never come.
using System;
using System.Collections.Generic;

namespace LanteBex.Tools.Random
{
    public static class WeightedRandom
    {
        public static int GetInt(Dictionary<int, int> weights)
        {
            int total = 0;
            if (weights != null)
            {
                foreach (KeyValuePair<int, int> kv in weights)
                {
                    if (kv.Value > 0) total += kv.Value;
                }
            }
            if (total <= 0) throw new ArgumentException("WeightedRandom.GetInt: no key has a positive weight");
            int roll = UnityEngine.Random.Range(0, total);
            foreach (KeyValuePair<int, int> kv in weights)
            {
                if (kv.Value <= 0) continue;
                if (roll < kv.Value) return kv.Key;
                roll -= kv.Value;
            }
            throw new InvalidOperationException("WeightedRandom.GetInt: weights changed during the draw");
        }
    }
}
