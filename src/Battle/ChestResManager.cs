/*
 * Spawns chests of three tiers during a battle, keeping a separate backlog for each tier. Init
 * queues the first entry of SpawnCount1, SpawnCount2 and SpawnCount3, and ShrinkMap adds the
 * entries at the shrink index. OnUpdate starts one coroutine per non-empty tier each frame, and
 * each coroutine creates one chest. There is no cap on how many chests are alive. Each chest gets
 * its ChestDefine, a Res component and a place in Chest_List for PickRes and GetRecentRes.
 */
using System.Collections;
using System.Collections.Generic;
using MtC.Tools.Random;
using PathologicalGames;
using UnityEngine;
namespace Battle
{
    public class ChestResManager
    {
        public Transform Parent { get { return ItemSpawn._instance.ChestBox; } }
        private ChestResDefine define;
        private float timer;
        private int TotalCount;
        int[] NeedCreateCount = new int[3];//0.初级宝箱 1.中级宝箱 2.高级宝箱
        int FrameCreateCount = 1;
        ChestDefine chestDefine;
        List<Res> Chest_List = new List<Res>();
        /// <summary>
        /// Shared by all CreateChest coroutines. Each value is written and used within one
        /// iteration before the yield, and coroutines run one at a time on the main thread, so they
        /// never mix values.
        /// </summary>
        Vector3 bornpos;
        GameObject item;
        internal void Init(Managers.LEVEL_TYPE levelType)
        {
            Clear();
            define = Managers.DataManager.Instance.ChestReses[(int)levelType];//0初级宝箱，1.中级，2.高级
            NeedCreateCount[0] = define.SpawnCount1[0];
            NeedCreateCount[1] = define.SpawnCount2[0];
            NeedCreateCount[2] = define.SpawnCount3[0];
        }
        internal void OnUpdate(float deltaTime)
        {
            if (CBattle.Instance.PlayerController == null)
            {
                return;
            }
            for (int i = 0; i < NeedCreateCount.Length; i++)
            {
                if (NeedCreateCount[i] > 0)
                {
                    int count = Mathf.Min(NeedCreateCount[i], FrameCreateCount);
                    NeedCreateCount[i] -= count;
                    // Tier i maps to chest id i + 1, so tier 0 spawns Chests[1] and tier 2 spawns
                    // Chests[3].
                    CBattle.Instance.StartCoroutine(CreateChest(count, i + 1));
                }
            }
        }

        private void Clear()
        {
            TotalCount = 0;
            for (int i = 0; i < NeedCreateCount.Length; i++)
            {
                NeedCreateCount[i] = 0;
            }
            timer = 0;
            Chest_List.Clear();
        }

        internal void ShrinkMap(int shrinkCount)
        {
            // shrinkCount must be a valid index into all three SpawnCount arrays.
            NeedCreateCount[0] += define.SpawnCount1[shrinkCount];
            NeedCreateCount[1] += define.SpawnCount2[shrinkCount];
            NeedCreateCount[2] += define.SpawnCount3[shrinkCount];
        }
        private IEnumerator CreateChest(int count, int id)
        {
            for (int i = 0; i < count; i++)
            {
                chestDefine = Managers.DataManager.Instance.Chests[id];
                CBattle.Instance.GetSecurityRandomPos(out bornpos);
                item = CBattle.Instance.loadprefabGameobj(chestDefine.Res);
                item = GameObject.Instantiate(item);
                item.transform.SetParent(Parent);
                if (item)
                {
                    item.transform.localPosition = bornpos;
                    item.name = chestDefine.Res;
                }
                // Relies on the chest prefab already carrying a Chest component, which receives
                // the tier's definition here.
                item.GetComponent<Chest>().SetDefine(chestDefine);
                Res res = item.AddComponent<Res>();
                res.Init(ResType.Chest, id);
                Chest_List.Add(res);
                yield return null;
            }
        }
        public void PickRes(Res res)
        {
            if (res != null)
            {
                Chest_List.Remove(res);
            }
        }

        public Res GetRecentRes(Vector3 pos, bool isInSecurityBox = true)
        {
            return CBattle.Instance.BattleResManager.GetRecentRes<Res>(Chest_List, pos, isInSecurityBox);
        }
    }
}
