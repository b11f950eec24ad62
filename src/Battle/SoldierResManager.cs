/*
 * Keeps soldier pickups on the map during a battle. Init queues a starting backlog, and a timer in
 * UpdateSoldierSpawn keeps topping it up within two caps: MaxCount alive at once and MaxTotalCount
 * spawned overall. OnUpdate drains the backlog one soldier per frame through a coroutine. Each
 * soldier gets a walkable random spot, a random id from soliderids, its data row, a Soldier
 * component and a Res component tracked in Soldier_list.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
namespace Battle
{
    public class SoldierResManager
    {
        public Transform Parent { get { return ItemSpawn._instance.SoliderBox; } }
        private SoldierResDefine define;
        private float timer;
        private int TotalCount;
        private int NeedCreateCount;
        int id;
        /// <summary>
        /// Returns the current id, then increments it. Clear and Init never reset it, so names keep
        /// counting up across battles.
        /// </summary>
        int GetObjectId()
        {
            return id++;
        }
        List<Res> Soldier_list = new List<Res>();

        internal void Init(Managers.LEVEL_TYPE levelType)
        {
            Clear();
            define = Managers.DataManager.Instance.SoldierReses[(int)levelType];
            NeedCreateCount = define.StartSpawnCount;
        }

        private void Clear()
        {
            TotalCount = 0;
            NeedCreateCount = 0;
            timer = 0;
            Soldier_list.Clear();
        }

        int FrameCreateCount = 1;
        internal void OnUpdate(float deltaTime)
        {
            if (CBattle.Instance.PlayerController == null)
            {
                return;
            }
            // Runs before the drain, so a top-up made this frame can start spawning in the same
            // frame.
            UpdateSoldierSpawn(deltaTime);
            if (NeedCreateCount > 0)
            {
                int count = Mathf.Min(NeedCreateCount, FrameCreateCount);
                NeedCreateCount -= count;
                CBattle.Instance.StartCoroutine(CreateSolider(count));
            }
        }
        /// <summary>
        /// Every SpawnTime seconds it queues SpawnCount more, trimmed to fit MaxCount and what is
        /// left under MaxTotalCount. For example,
        /// with MaxCount 10, 8 alive and SpawnCount 5, the backlog becomes 2. While either cap is
        /// reached the timer stays at 0, so a full SpawnTime must pass after space frees up.
        /// </summary>
        void UpdateSoldierSpawn(float deltaTime)
        {
            timer += deltaTime;
            if (Soldier_list.Count >= define.MaxCount || TotalCount >= define.MaxTotalCount)
            {
                timer = 0;
                return;
            }
            if (timer > define.SpawnTime)
            {
                timer = 0;
                int count = Soldier_list.Count;
                if (count + define.SpawnCount > define.MaxCount)
                {
                    // Here the backlog is replaced rather than added to, so anything still queued
                    // is dropped in favour of the free space.
                    NeedCreateCount = define.MaxCount - count;
                }
                else
                {
                    NeedCreateCount += define.SpawnCount;
                }
                // Example: MaxTotalCount 50 and TotalCount 48 cut a backlog of 5 down to 2.
                NeedCreateCount = Mathf.Min(NeedCreateCount, define.MaxTotalCount - TotalCount);
            }
        }

        private IEnumerator CreateSolider(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Vector3 endpoint = CBattle.Instance.RandomPointInBox();
                Soldier soldier = CreateSoliderMeth(endpoint).GetComponent<Soldier>();
                // Re-rolls until the soldier stands on walkable ground, with no attempt limit,
                // switching the agent off while the transform is moved.
                while (!soldier.checkWalkable())
                {
                    soldier.Agent.enabled = false;
                    soldier.transform.position = CBattle.Instance.RandomPointInBox();
                    soldier.Agent.enabled = true;
                }
                yield return null;
            }
        }
        public GameObject CreateSoliderMeth(Vector3 pos)
        {
            // Counted at creation; PickRes is the only place that takes one back.
            TotalCount++;
            int objectId = GetObjectId();
            // soliderids holds 1-based ids: the data row is Data[index - 1], and the prefab key
            // combines the id with that row's Quality.
            int index = Gameconfig.Instance.soliderids[Random.Range(0, Gameconfig.Instance.soliderids.Count)];
            RoleSoldierList data = GameData.role_soldier_data.Data[index - 1];

            GameObject newobj = Game.instance.spawnsolider(index + data.Quality, pos, Parent);
            newobj.name = Gameconfig.Instance.solidertag + objectId + "_" + index + data.Type;
            newobj.layer = LayerMask.NameToLayer("pick");
            Soldier soldier = newobj.GetComponent<Soldier>();
            if (soldier == null)
            {
                soldier = newobj.AddComponent<Soldier>();
            }
            Res res = newobj.GetComponent<Res>();
            if (res == null)
            {
                res = newobj.AddComponent<Res>();
            }
            res.Init(ResType.Soldier, index);
            soldier.SelfData(data);
            soldier.Init(index, -1, "gray");
            Soldier_list.Add(res);
            return newobj;
        }

        internal void PickRes(Res res)
        {
            if (res != null)
            {
                // Only a soldier whose state is still None frees a slot in the total budget; one
                // in any other state stays counted.
                if (res.State == ResState.None)
                {
                    TotalCount--;
                }
                Soldier_list.Remove(res);
            }
        }

        public Res GetRecentRes(Vector3 pos, bool isInSecurityBox = true)
        {
            return CBattle.Instance.BattleResManager.GetRecentRes<Res>(Soldier_list, pos, isInSecurityBox);
        }
    }
}
