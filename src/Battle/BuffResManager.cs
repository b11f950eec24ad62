/*
 * Spawns buff pickups during a battle. Init loads the level's limits and queues the starting
 * count, ShrinkMap adds to that backlog, and OnUpdate drains it one buff per frame through a
 * coroutine on CBattle. Draining happens only while a player exists and fewer than MaxCount buffs
 * are alive. Each buff is a prefab named "buff" plus a weighted-random key from the level's weight
 * table, placed at a random safe position, given a Res component and tracked in Buff_list for
 * PickRes and GetRecentRes.
 */
using System.Collections;
using System.Collections.Generic;
using MtC.Tools.Random;
using UnityEngine;
namespace Battle
{
    public class BuffResManager
    {
        private BuffResDefine define;
        private float timer;
        private int TotalCount;
        public Transform Parent { get { return ItemSpawn._instance.BuffBox; } }
        private int NeedCreateCount;//需要生成的数量
        List<Res> Buff_list = new List<Res>();
        Managers.LEVEL_TYPE levelType;
        int FrameCreateCount = 1;
        internal void Init(Managers.LEVEL_TYPE levelType)
        {
            Clear();
            this.levelType = levelType;
            define = Managers.DataManager.Instance.BuffReses[(int)levelType];
            NeedCreateCount = define.StartSpawnCount;
        }

        private void Clear()
        {
            levelType = Managers.LEVEL_TYPE.None;
            TotalCount = 0;
            NeedCreateCount = 0;
            timer = 0;
            Buff_list.Clear();
        }

        internal void OnUpdate(float deltaTime)
        {
            // At MaxCount alive the backlog is left untouched, so queued buffs wait until a pickup
            // frees space.
            if (Buff_list.Count >= define.MaxCount)
            {
                return;
            }
            if (CBattle.Instance.PlayerController == null)
            {
                return;
            }
            if (NeedCreateCount > 0)
            {
                // With FrameCreateCount 1, a backlog of 3 starts one single-item coroutine on each
                // of the next three frames.
                int count = Mathf.Min(NeedCreateCount, FrameCreateCount);
                NeedCreateCount -= count;
                CBattle.Instance.StartCoroutine(CreateBuff(count));
            }
        }
        private IEnumerator CreateBuff(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Rechecked for each item because the cap may be reached after the coroutine
                // starts; a buff skipped here is not put back into the backlog.
                if (Buff_list.Count >= define.MaxCount)
                {
                    break;
                }
                string tag = "buff";
                int index = WeightedRandom.GetInt(Gameconfig.Instance.buffweight[levelType]);
                string name = tag + index;

                GameObject item;
                Vector3 pos;
                CBattle.Instance.GetSecurityRandomPos(out pos);
                item = CBattle.Instance.loadprefabGameobj(name);
                item = GameObject.Instantiate(item);
                item.transform.SetParent(Parent);
                if (item)
                {
                    item.transform.localPosition = pos;
                    item.name = tag + index;
                }
                Res res = item.AddComponent<Res>();
                res.Init(ResType.buff, index);
                Buff_list.Add(res);
                yield return null;
            }
        }
        public void ShrinkMap(int shrinkcount)
        {
            // shrinkcount indexes SpawnCount directly, so it has to be within that array.
            NeedCreateCount += define.SpawnCount[shrinkcount];
        }

        internal void PickRes(Res res)
        {
            if (res != null)
            {
                Buff_list.Remove(res);
            }
        }
        public Res GetRecentRes(Vector3 pos, bool isInSecurityBox = true)
        {
            return CBattle.Instance.BattleResManager.GetRecentRes<Res>(Buff_list, pos, isInSecurityBox);
        }
    }
}
