/*
 * Holds the four battle resource managers for skills, buffs, soldiers and chests, and forwards
 * each lifecycle call to them. It also provides the nearest-object search that those managers and
 * HeroManager call. Init and OnUpdate reach all four, while ShrinkMap reaches only skills, buffs
 * and chests, so soldier spawning never responds to a map shrink. Both GetRecentRes overloads do a
 * linear scan.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Battle
{
    public class BattleResManager
    {
        public SkillResManager SkillResManager = new SkillResManager();
        public BuffResManager BuffResManager = new BuffResManager();
        public SoldierResManager SoldierResManager = new SoldierResManager();
        public ChestResManager ChestResManager = new ChestResManager();
        internal void Init(Managers.LEVEL_TYPE levelType)
        {
            SkillResManager.Init(levelType);
            BuffResManager.Init(levelType);
            SoldierResManager.Init(levelType);
            ChestResManager.Init(levelType);
        }
        internal void OnUpdate(float deltaTime)
        {
            SoldierResManager.OnUpdate(deltaTime);
            SkillResManager.OnUpdate(deltaTime);
            BuffResManager.OnUpdate(deltaTime);
            ChestResManager.OnUpdate(deltaTime);
        }
        internal void ShrinkMap(int shrinkCount)
        {
            SkillResManager.ShrinkMap(shrinkCount);
            BuffResManager.ShrinkMap(shrinkCount);
            ChestResManager.ShrinkMap(shrinkCount);
        }
        /// <summary>
        /// Compares squared distances, which rank candidates exactly as true distances do without a
        /// square root. Only a strictly smaller value replaces the best, so on a tie the earlier
        /// entry wins. Returns default(T), which is null here, for an empty list or when every
        /// entry is filtered out.
        /// </summary>
        internal T GetRecentRes<T>(List<T> list, Vector3 pos, bool isInSecurityBox = true) where T : MonoBehaviour
        {
            var nearest = default(T);
            float min = float.PositiveInfinity;
            float dis = float.PositiveInfinity;
            for (int i = 0; i < list.Count; i++)
            {
                if (isInSecurityBox && !CBattle.Instance.IsInSecurityBox(list[i].gameObject))//如果只找安全区的物品
                {
                    continue;
                }
                dis = Vector3.SqrMagnitude(pos - (list[i].gameObject.transform.position));
                if (dis < min)
                {
                    min = dis;
                    nearest = list[i];
                }
            }
            return nearest;
        }
        /// <summary>
        /// Returns null when the list is empty or no entry is inside the safe zone.
        /// </summary>
        internal GameObject GetRecentRes(List<GameObject> list, Vector3 pos, bool isInSecurityBox = true)
        {
            GameObject nearest = null;
            float min = float.PositiveInfinity;
            float dis = float.PositiveInfinity;
            for (int i = 0; i < list.Count; i++)
            {
                // This overload checks the listed GameObject itself, where the generic one checks
                // the component's gameObject.
                if (isInSecurityBox && !CBattle.Instance.IsInSecurityBox(list[i]))//如果只找安全区的物品
                {
                    continue;
                }
                dis = Vector3.SqrMagnitude(pos - (list[i].gameObject.transform.position));
                if (dis < min)
                {
                    min = dis;
                    nearest = list[i];
                }
            }
            return nearest;
        }
    }
}
