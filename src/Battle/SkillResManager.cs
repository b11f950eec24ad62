/*
 * Spawns skill pickups on the same backlog pattern as the buff spawner. Init queues the starting
 * count, ShrinkMap adds more, and OnUpdate drains one per frame while a player exists and fewer
 * than MaxCount are alive. It differs in drawing keys from one skillweight table for every level
 * type, obtaining objects through Game.instance.spawnsolider, reusing any Res already on the
 * object, and handing picked objects back to the fightpool pool.
 */
using System.Collections;
using System.Collections.Generic;
using MtC.Tools.Random;
using PathologicalGames;
using UnityEngine;
namespace Battle
{
    public class SkillResManager
    {
        public Transform Parent { get { return ItemSpawn._instance.SkillBox; } }
        private SkillResDefine define;
        private float timer;
        private int TotalCount;
        int NeedCreateCount;//需要生成的数量
        List<Res> Skill_list = new List<Res>();
        Managers.LEVEL_TYPE levelType;
        int FrameCreateCount = 1;
        internal void Init(Managers.LEVEL_TYPE levelType)
        {
            Clear();
            this.levelType = levelType;
            define = Managers.DataManager.Instance.SkillReses[(int)levelType];
            NeedCreateCount = define.StartSpawnCount;
        }

        private void Clear()
        {
            levelType = Managers.LEVEL_TYPE.None;
            TotalCount = 0;
            NeedCreateCount = 0;
            timer = 0;
            Skill_list.Clear();
        }

        internal void OnUpdate(float deltaTime)
        {
            if (Skill_list.Count >= define.MaxCount)
            {
                return;
            }
            if (CBattle.Instance.PlayerController == null)
            {
                return;
            }
            if (NeedCreateCount > 0)
            {
                int count = Mathf.Min(NeedCreateCount, FrameCreateCount);
                NeedCreateCount -= count;
                CBattle.Instance.StartCoroutine(CreateSkill(count));
            }
        }
        private IEnumerator CreateSkill(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Rechecked for each item since the cap can be reached after the coroutine starts;
                // a skipped item is not requeued.
                if (Skill_list.Count >= define.MaxCount)
                {
                    break;
                }
                string tag = "skill";
                int index = WeightedRandom.GetInt(Gameconfig.Instance.skillweight);
                string name = tag + index;

                GameObject item;
                Vector3 pos;
                CBattle.Instance.GetSecurityRandomPos(out pos);
                item = Game.instance.spawnsolider(name, pos, Parent);
                if (item)
                {
                    // Sets the random safe position as a local position under Parent, whatever
                    // position spawnsolider applied.
                    item.transform.localPosition = pos;
                    item.name = tag + index;
                }
                // An existing Res is reused rather than a second one added, and Init then sets its
                // type and index for this spawn.
                Res res = item.GetComponent<Res>();
                if (res == null)
                {
                    res = item.AddComponent<Res>();
                }
                res.Init(ResType.skill, index);
                Skill_list.Add(res);
                yield return null;
            }
        }
        public void ShrinkMap(int shrinkcount)
        {
            // shrinkcount indexes SpawnCount directly.
            NeedCreateCount += define.SpawnCount[shrinkcount];
        }

        internal void PickRes(Res res)
        {
            if (res != null)
            {
                Skill_list.Remove(res);
                // Despawn gives the object back to PoolManager's fightpool pool instead of
                // destroying it.
                PoolManager.Pools["fightpool"].Despawn(res.transform);
            }
        }
        public Res GetRecentRes(Vector3 pos, bool isInSecurityBox = true)
        {
            return CBattle.Instance.BattleResManager.GetRecentRes<Res>(Skill_list, pos, isInSecurityBox);
        }
    }
}
