/*
 * Creates and tracks every combatant in a battle, the player plus AI enemies, in Hero_List. Init
 * clears state, creates the player from a prefab chosen by the player's id, and hands it to the
 * camera and Game. It then sets the enemy count from the level type and starts a coroutine that
 * creates the enemies and raises InitEnd. HeroDie and FuHuo remove and re-add roles, and the
 * survival checks and GetRecentSolid read the list.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using zFrame;
using zFrame.Example;
using zFrame.UI;
using UnityEngine;
namespace Battle
{
    public class HeroManager
    {
        public List<GameRole> Hero_List = new List<GameRole>();//生成的所有的英雄集合 1个玩家 多个ai
        public delegate void OnInitEnd();
        public event OnInitEnd InitEnd;
        public delegate void OnHeroDie(GameRole role);
        public event OnHeroDie onHeroDie;

        public PlayerController PlayerController { get { return playerController; } }
        private Transform playerborn { get { return ItemSpawn._instance.playerborn; } }
        private Transform enemyborn { get { return ItemSpawn._instance.enemyborn; } }
        public int HeroCount { get { return Hero_List.Count; } }
        int EnemyCount;//总共需要生成多少个模型
        int NeedCreateEnemyCount;//还需要生成多少个
        float timer = 0;
        PlayerController playerController;
        internal void Init(Managers.LEVEL_TYPE levelType)
        {
            Clear();
            GameObject player = CreatePlayer("player" + GameData.player_data.Data.Player_id);
            CameraController.Instance.Mainplayer = player;
            Game.instance.mainpalyer = player;
            Game.instance.playcontrol = player.GetComponent<PlayerController>();
            // Army and Single use the configured robot count and Guide spawns none; any other type
            // keeps the 0 set by Clear.
            switch (levelType)
            {
                case Managers.LEVEL_TYPE.Army:
                    EnemyCount = Gameconfig.Instance.robotcount;
                    break;
                case Managers.LEVEL_TYPE.Single:
                    EnemyCount = Gameconfig.Instance.robotcount;
                    break;
                case Managers.LEVEL_TYPE.Guide:
                    EnemyCount = 0;
                    break;
                default:
                    break;
            }
            NeedCreateEnemyCount = EnemyCount;
            CBattle.Instance.StartCoroutine(CreateEnemys(NeedCreateEnemyCount));
        }
        private void Clear()
        {
            Hero_List.Clear();
            EnemyCount = 0;
            NeedCreateEnemyCount = 0;
            timer = 0;
        }
        internal void OnUpdate(float deltaTime)
        {

        }
        private IEnumerator CreateEnemys(int count)
        {
            // After a 0.6-second wait, enemies appear one per frame. InitEnd fires once the last
            // is created, or right after the wait when there are none.
            yield return new WaitForSeconds(.6f);
            for (int i = 0; i < NeedCreateEnemyCount; i++)
            {
                CreateEnemy(i);
                yield return null;
            }
            NeedCreateEnemyCount = 0;
            if (InitEnd != null)
            {
                InitEnd();
            }
        }
        internal bool IsOnlyOne()
        {
            // True when one role remains, whether it is the player or an enemy.
            return Hero_List.Count == 1;
        }
        public bool IsPalyerDead()
        {
            // Depends only on list membership, so HeroDie and FuHuo are what flip this result.
            return !Hero_List.Contains(playerController);
        }

        public GameObject CreatePlayer(string perfabname)
        {
            var obj = GameObject.Instantiate(GameLogin.Instance.GetResLoad<GameObject>("Prefabs/" + perfabname), playerborn.position, Quaternion.identity, playerborn);
            obj.name = Gameconfig.Instance.mainplayername;
            PlayerController player = obj.GetComponent<PlayerController>();
            if (player == null)
            {
                player = obj.AddComponent<PlayerController>();
            }
            this.playerController = player;
            // The player always takes index 0 and the first model color, while enemies start at
            // index 1.
            player.Init(perfabname, 0, Gameconfig.Instance.modelcolor[0]);
            Hero_List.Add(player);
            ThirdPersonSolution solution = obj.AddComponent<ThirdPersonSolution>();
            solution.speed = Gameconfig.Instance.playerbasespeed;
            solution.controller = player;
            solution.playAgent = player.Agent;
            solution.joystick = Game.instance.joystick.GetComponent<Joystick>();
            return obj;
        }
        private void CreateEnemy(int index)
        {
            Vector3 endpoint = CBattle.Instance.RandomPointInBox();
            Enemy emeny = CreateEnemyMeth(index, endpoint.x, endpoint.z, null).GetComponent<Enemy>();
            // Re-rolls random points until the enemy stands on walkable ground, with no attempt
            // limit. The agent is switched off while the transform is moved and back on before the
            // next check, at the same 0.2 height used at creation.
            while (!emeny.checkWalkable())
            {
                emeny.Agent.enabled = false;
                endpoint = CBattle.Instance.RandomPointInBox();
                emeny.transform.position = new Vector3(endpoint.x, .2f, endpoint.z);
                emeny.Agent.enabled = true;
            }
        }
        public GameObject CreateEnemyMeth(int index, float x, float z, string topname)
        {
            // Picks one random prefab name and uses its position in playerperfabname to select the
            // model from RolePefabs.playerModel, so the two arrays are read in the same order.
            string mname = RandomListClass.GetRandomChilds<string>(Gameconfig.Instance.playerperfabname, 1)[0];
            int i = System.Array.IndexOf(Gameconfig.Instance.playerperfabname, mname);
            GameObject newobj = GameObject.Instantiate(Game.instance.RolePefabs.playerModel[i], new Vector3(x, .2f, z), Quaternion.identity, enemyborn);
            newobj.name = Gameconfig.Instance.enemytag + index;
            Enemy enemy = newobj.GetComponent<Enemy>();
            if (enemy == null)
            {
                enemy = newobj.AddComponent<Enemy>();
            }
            if (topname != null)
            {
                enemy.playname.text = topname;
            }
            else
            {
                // Without a given name, the label joins the area and robot names at this enemy's
                // index. Those lists, and modelcolor at index + 1, therefore need entries for
                // every enemy.
                enemy.playname.text = Gameconfig.Instance.areaname[index] + Gameconfig.Instance.robotname[index];
            }
            enemy.Init(mname, index + 1, Gameconfig.Instance.modelcolor[index + 1]);
            newobj.tag = Gameconfig.Instance.enemytag;
            Hero_List.Add(enemy);
            return newobj;
        }
        //设置角色死亡
        public void HeroDie(GameRole role)
        {
            // Removing a role that is not listed changes nothing, yet onHeroDie still fires.
            Hero_List.Remove(role);
            if (onHeroDie != null)
            {
                onHeroDie(role);
            }
        }

        internal void FuHuo(GameRole role)
        {
            // Adds without checking for an existing entry, so reviving a role still in the list
            // would list it twice.
            Hero_List.Add(role);
        }
        public GameRole GetRecentSolid(Vector3 pos, bool isInSecurityBox = true)
        {
            return CBattle.Instance.BattleResManager.GetRecentRes<GameRole>(Hero_List, pos, isInSecurityBox);
        }
    }
}
