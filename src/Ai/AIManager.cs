/*
 * Builds, when constructed, a per-level-type table that maps each AI ConfigId to its Rate from
 * DataManager's AI definitions. getRandomAIDefin draws an id from that table by weighted random
 * choice and returns the matching definition.
 */
using System.Collections.Generic;
using MtC.Tools.Random;
using UnityEngine;

namespace Ai
{
    internal class AIManager : Singleton<AIManager>
    {
        Dictionary<Managers.LEVEL_TYPE, Dictionary<int, int>> AIWeights = new Dictionary<Managers.LEVEL_TYPE, Dictionary<int, int>>();
        public AIManager()
        {
            InitAIWeights();
        }

        private void InitAIWeights()
        {
            // Only level types numbered from Guide through Army get weights; looking up any other
            // type throws.
            for (int i = (int)Managers.LEVEL_TYPE.Guide; i <= (int)Managers.LEVEL_TYPE.Army; i++)
            {
                var weights = new Dictionary<int, int>();
                foreach (var entry in Managers.DataManager.Instance.AIs[(Managers.LEVEL_TYPE)i])
                {
                    weights.Add(entry.Value.ConfigId, entry.Value.Rate);
                }
                AIWeights.Add((Managers.LEVEL_TYPE)i, weights);
            }
        }

        public AIDefine getRandomAIDefin(Managers.LEVEL_TYPE levelType)
        {
            int aiId = WeightedRandom.GetInt(AIWeights[levelType]);
            return Managers.DataManager.Instance.AIs[levelType][aiId];
        }
    }
}
