/*
 * Runs one match. Awake registers the instance and subscribes to HeroManager's init and death
 * events before Start calls HeroManager.Init. Start picks the level type, resets the shared Game
 * state, sizes the safe box, builds pickups and heroes, then hands the player its starting
 * soldiers. Each frame Update ticks both managers and then either walks the guide steps or shrinks
 * the box and hurts whatever is outside it. Hero deaths, the final-phase timer and the guide steps
 * all end through GameEnd, which runs only once because it sets Game.instance.gameover, and Update
 * stops at that flag.
 */
using System.Collections;
using System.Collections.Generic;
using Battel;
using Managers;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace Battle
{
    /// <summary>
    /// 一局战斗: starts the HUD, the pickups and the heroes, ticks them (Game ticks the soldiers), shrinks
    /// the safe box (the map outside it hurts), and ends the match when one hero is left, the player
    /// gives up after dying, or the final phase runs out. In the guide level it also walks the guide
    /// steps 1..7.
    /// </summary>
    public class CBattle : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the most recently awoken battle wins; Enemy and FindContrller reach the
        /// match through it.
        /// </summary>
        public static CBattle Instance;
        public BattleResManager BattleResManager = new BattleResManager();
        public HeroManager HeroManager = new HeroManager();
        public PlayerController PlayerController { get { return HeroManager.PlayerController; } }
        /// <summary>
        /// Only a default; Start always overwrites it before any frame runs.
        /// </summary>
        private LEVEL_TYPE levelType = LEVEL_TYPE.Army;
        public LEVEL_TYPE LevelType { get { return levelType; } }

        //地图: a square around MapCenter (matches the scene's navmesh square)
        public Vector3 MapCenter = Vector3.zero;
        /// <summary>
        /// With 40 and a securityscale entry of 0.5, the safe box reaches 20 units each way from
        /// MapCenter.
        /// </summary>
        public float MapHalfSize = 40;
        //安全区半边长
        private float securityHalfSize;
        /// <summary>
        /// The goal that securityHalfSize moves toward. securityHalfSize is the live value used by
        /// every box test.
        /// </summary>
        private float targetHalfSize;
        /// <summary>
        /// Counts the shrinks done so far and indexes shrinktime; once it equals shrinktime.Length
        /// the match is in the final phase.
        /// </summary>
        private int shrinkCount;
        /// <summary>
        /// Restarts at 0 on each shrink, so each shrinktime entry is the length of its own stage,
        /// not a time since the start.
        /// </summary>
        private float stagetimer;
        private float gametimer;
        private float blacktimer;
        /// <summary>
        /// Revives used, compared with playerfuhuocount before the revive panel is offered.
        /// </summary>
        private int fuhuotimes;
        /// <summary>
        /// Stays false until HeroManager raises InitEnd. Until then the last-hero win check and the
        /// guide steps are skipped, so a half-built hero list cannot end the match.
        /// </summary>
        private bool started;
        /// <summary>
        /// Both the CreateEnemyMeth index and the number in the guide enemy's name.
        /// </summary>
        private int guideEnemyCount;
        //黑区: the scene's "blackarea" triggers (north, south, east, west), 100 deep, kept on the safe box's edges
        public Transform[] blackareas = new Transform[0];
        private static readonly Vector3[] blackdirs = { Vector3.forward, Vector3.back, Vector3.right, Vector3.left };

        /// <summary>
        /// Subscribing here, before Start runs HeroManager.Init, lets OnInitEnd and OnHeroDie catch
        /// events raised during setup.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            HeroManager.InitEnd += OnInitEnd;
            HeroManager.onHeroDie += OnHeroDie;
        }

        /// <summary>
        /// HeroManager is owned by this battle, but its handlers point back here, so they are
        /// removed with the component.
        /// </summary>
        private void OnDestroy()
        {
            HeroManager.InitEnd -= OnInitEnd;
            HeroManager.onHeroDie -= OnHeroDie;
        }

        private void Start()
        {
            // The guide scene's name takes priority over LevelManager's type; a None type falls
            // back to Army.
            levelType = SceneManager.GetActiveScene().name == LevelManager.GuideScene ? LEVEL_TYPE.Guide : LevelManager.Instance.LevelType;
            if (levelType == LEVEL_TYPE.None)
            {
                levelType = LEVEL_TYPE.Army;
            }
            UIModel.Instance.Game_state = GameState.Game;
            // fightUI.Show hands the HUD (joystick included) to Game before the player is made.
            if (UIManager._instance)
            {
                UIManager._instance.Show(UIModel.fightui, null, false);
            }
            // Update, OnHeroDie and GameEnd all stop on gameover, so it must be cleared before the
            // first frame. Rank 0 means not yet placed, which GameEnd relies on.
            Game.instance.gameover = false;
            Game.instance.Rank = 0;
            shrinkCount = 0;
            // targetHalfSize starts equal to securityHalfSize, so the box stays still until the
            // first shrinktime runs out.
            securityHalfSize = MapHalfSize * Gameconfig.Instance.securityscale[0];
            targetHalfSize = securityHalfSize;

            // Pickups are set up before heroes, and the player is read only after
            // HeroManager.Init.
            BattleResManager.Init(levelType);
            HeroManager.Init(levelType);

            PlayerController player = PlayerController;
            // 战前看视频加的兵
            for (int i = 0; i < Gameconfig.Instance.fightStartSoliderCount; i++)
            {
                // Once the player's soldier list is full, GiveSolider returns false, so surplus
                // iterations add nothing.
                GiveSolider(player, null);
            }
            fightUI panel = Game.instance.fightpanel;
            if (levelType == LEVEL_TYPE.Guide)
            {
                // 新手引导: the player cannot lose
                player.Invincible = true;
                if (panel && GuideModel.Instance.Is_guild)
                {
                    panel.finger.gameObject.SetActive(true);
                    panel.ShowFinger();
                }
                // The guide level never runs UpdateShrink, so the countdown text is blanked once
                // here.
                SetTimeText("");
            }
            if (panel)
            {
                panel.showPrompt(1);
            }
            if (AudioManager._instance)
            {
                AudioManager._instance.PlayMusicByName("fight");
            }
        }

        private void OnInitEnd()
        {
            started = true;
            // Outside the guide steps, the guide level has its two opponents from the start.
            if (levelType == LEVEL_TYPE.Guide && !GuideModel.Instance.Is_guild)
            {
                // Two separate calls, so guideEnemyCount gives them indexes 0 and 1.
                CreateGuideEnemy();
                CreateGuideEnemy();
            }
        }

        private void Update()
        {
            if (Game.instance == null || Game.instance.gameover)
            {
                return;
            }
            float dt = Time.deltaTime;
            gametimer += dt;
            // Whole seconds only: 12.9 s shows as 12.
            Game.instance.gametime = (int)gametimer;
            BattleResManager.OnUpdate(dt);
            HeroManager.OnUpdate(dt);
            // The guide level has no shrinking box and no outside damage.
            if (levelType == LEVEL_TYPE.Guide)
            {
                UpdateGuide();
            }
            else
            {
                UpdateShrink(dt);
                UpdateBlackArea(dt);
            }
        }

        #region 安全区
        /// <summary>
        /// After shrinktime[n] seconds the safe box shrinks to securityscale[n + 1] of the map and
        /// the pickups get their shrink refill; after the last shrink comes the final phase.
        /// </summary>
        private void UpdateShrink(float dt)
        {
            stagetimer += dt;
            float[] times = Gameconfig.Instance.shrinktime;
            float left;
            if (!IsFinal())
            {
                // Trace with shrinktime {60, 60}, securityscale {1, 0.6, 0.3} and MapHalfSize 40:
                // at 60 s shrinkCount becomes 1 and the target becomes 24; 60 s later it becomes
                // 2, IsFinal turns true and the target becomes 12.
                left = times[shrinkCount] - stagetimer;
                if (left <= 0)
                {
                    shrinkCount++;
                    stagetimer = 0;
                    float[] scale = Gameconfig.Instance.securityscale;
                    // Mathf.Min makes a securityscale shorter than the shrink count reuse its last
                    // entry.
                    targetHalfSize = MapHalfSize * scale[Mathf.Min(shrinkCount, scale.Length - 1)];
                    BattleResManager.ShrinkMap(shrinkCount);
                    if (UIManager._instance)
                    {
                        UIManager._instance.ShowTips(IsFinal() ? "决战开始" : "安全区缩小");
                    }
                }
                // left was taken before the reset, so on the shrink frame it may be negative;
                // FormatTime shows that as 00:00.
                SetTimeText("缩圈 " + FormatTime(left));
            }
            else
            {
                // stagetimer was zeroed at the last shrink, so the final countdown starts from
                // that moment.
                left = Gameconfig.Instance.finaltime - stagetimer;
                SetTimeText("决战 " + FormatTime(left));
                if (left <= 0)
                {
                    // TimeUp always reaches GameEnd, which sets gameover, so Update does not call
                    // this again.
                    TimeUp();
                }
            }
            // The box closes at 2 units a second: going from 40 to 24 takes 8 seconds, and damage
            // follows the moving edge, not the target.
            securityHalfSize = Mathf.MoveTowards(securityHalfSize, targetHalfSize, dt * 2f);
            for (int i = 0; i < blackareas.Length; i++)
            {
                // Centred 50 beyond the edge on a trigger 100 deep, so its inner face sits exactly
                // on the safe box edge.
                blackareas[i].position = MapCenter + blackdirs[i] * (securityHalfSize + 50);
            }
        }

        //毒圈: every second, heroes and soldiers outside the safe box are hurt
        private void UpdateBlackArea(float dt)
        {
            // Damage lands once per elapsed second. Resetting to 0 drops the leftover fraction, so
            // on uneven frames ticks come slightly late rather than doubling up.
            blacktimer += dt;
            if (blacktimer < 1)
            {
                return;
            }
            blacktimer = 0;
            int hurt = Gameconfig.Instance.blackareahurt;
            // Both loops walk ToArray copies, so a hit that removes a hero or soldier from its
            // list does not break the iteration.
            foreach (GameRole hero in HeroManager.Hero_List.ToArray())
            {
                foreach (Soldier soldier in hero.soliderlist.ToArray())
                {
                    // A soldier outside is hurt even when its hero is inside the box, and the
                    // other way round.
                    if (soldier.IsCanBeAttack() && !IsInSecurityBox(soldier.transform.position))
                    {
                        soldier.behit(hurt, null, HitType.None);
                    }
                }
                if (hero.gameObject.activeSelf && !IsInSecurityBox(hero.transform.position))
                {
                    hero.behit(hurt, null, HitType.None);
                }
            }
        }

        private void SetTimeText(string text)
        {
            if (Game.instance.timeleft)
            {
                Game.instance.timeleft.text = text;
            }
        }

        private string FormatTime(float seconds)
        {
            // Rounds up and clamps at zero: 75.2 becomes 76, giving "01:16"; -0.3 gives "00:00".
            int s = Mathf.Max(0, Mathf.CeilToInt(seconds));
            return string.Format("{0:D2}:{1:D2}", s / 60, s % 60);
        }

        //决战阶段
        public bool IsFinal()
        {
            // Always false in the guide level, so nothing there can enter the final phase.
            return levelType != LEVEL_TYPE.Guide && shrinkCount >= Gameconfig.Instance.shrinktime.Length;
        }

        public bool IsInSecurityBox(Vector3 pos)
        {
            // A square test on x and z only, edges included; height is ignored.
            return Mathf.Abs(pos.x - MapCenter.x) <= securityHalfSize && Mathf.Abs(pos.z - MapCenter.z) <= securityHalfSize;
        }

        public bool IsInSecurityBox(GameObject obj)
        {
            // A null or destroyed object counts as outside.
            return obj && IsInSecurityBox(obj.transform.position);
        }

        //地图内随机点
        public Vector3 RandomPointInBox()
        {
            // The 0.9 margin keeps points 10% inside the edge: 36 of 40 at the default size.
            float half = MapHalfSize * 0.9f;
            return new Vector3(MapCenter.x + Random.Range(-half, half), MapCenter.y, MapCenter.z + Random.Range(-half, half));
        }

        //安全区内随机点
        public Vector3 RandomPointInBox2()
        {
            float half = securityHalfSize * 0.9f;
            return new Vector3(MapCenter.x + Random.Range(-half, half), MapCenter.y, MapCenter.z + Random.Range(-half, half));
        }

        /// <summary>
        /// A random walkable point in the safe box (30 tries, snapped to the NavMesh); false and
        /// the map centre when none is found.
        /// </summary>
        public bool GetSecurityRandomPos(out Vector3 pos)
        {
            // Each try samples within 1 unit of a random point. pos is always assigned, and
            // callers that ignore the bool get MapCenter when all 30 tries fail.
            NavMeshHit navMeshHit;
            for (int i = 0; i < 30; ++i)
            {
                pos = RandomPointInBox2();
                if (NavMesh.SamplePosition(pos, out navMeshHit, 1f, -1))
                {
                    pos = navMeshHit.position;
                    return true;
                }
            }
            pos = MapCenter;
            return false;
        }
        #endregion

        public GameObject loadprefabGameobj(string name)
        {
            // Loads Resources/Prefabs/<name>; the result is null when no such prefab exists.
            return Resources.Load<GameObject>("Prefabs/" + name);
        }

        /// <summary>
        /// Gives hero a new soldier at its side: the one with key (Id+Quality) when given, else a
        /// random spawnable one.
        /// </summary>
        public bool GiveSolider(GameRole hero, string key)
        {
            // Returns false without side effects when there is no hero, its soldier list is full,
            // or soldier data is not loaded yet.
            if (hero == null || hero.issoliderlistMax() || GameData.role_soldier_data == null)
            {
                return false;
            }
            List<RoleSoldierList> list = GameData.role_soldier_data.Data;
            RoleSoldierList data = null;
            if (key != null)
            {
                // The key is the concatenation of Id and Quality: Id "3" with Quality 2 matches
                // "32". A key that matches nothing falls through to a random soldier.
                data = list.Find(d => d.Id + d.Quality == key);
            }
            if (data == null)
            {
                List<int> ids = Gameconfig.Instance.soliderids;
                if (ids.Count == 0)
                {
                    return false;
                }
                // soliderids are 1-based positions in the data list: id 1 picks list[0].
                data = list[ids[Random.Range(0, ids.Count)] - 1];
            }
            GameObject obj = Game.instance.spawnsolider(data.Id + data.Quality, hero.transform.position, ItemSpawn._instance.SoliderBox);
            if (!obj)
            {
                return false;
            }
            obj.name = Gameconfig.Instance.solidertag + "_" + hero.Item_camp + "_" + data.Id + data.Type;
            // Components are added when the prefab lacks them, so any soldier prefab can be given.
            obj.layer = LayerMask.NameToLayer("pick");
            Soldier soldier = obj.GetComponent<Soldier>();
            if (soldier == null)
            {
                soldier = obj.AddComponent<Soldier>();
            }
            Res res = obj.GetComponent<Res>();
            if (res == null)
            {
                res = obj.AddComponent<Res>();
            }
            res.Init(ResType.Soldier, int.Parse(data.Id));
            // Marked Picked at once; FindContrller only considers Wait pickups, so no AI hero
            // heads for a soldier that already has an owner.
            res.State = ResState.Picked;
            soldier.SelfData(data);
            soldier.Init(int.Parse(data.Id), -1, "gray");
            hero.AddSolider(soldier);
            return true;
        }

        #region 死亡、复活、结束
        private void OnHeroDie(GameRole role)
        {
            // Deaths after the match ends change nothing, including ones caused during GameEnd.
            if (Game.instance.gameover)
            {
                return;
            }
            fightUI panel = Game.instance.fightpanel;
            if (panel)
            {
                panel.UpdateKillText();
            }
            if (role == PlayerController)
            {
                // The player is placed one behind the hero count at the moment of death;
                // PlayerFuHuo clears this again.
                Game.instance.Rank = HeroManager.HeroCount + 1;
                Game.instance.clearskillitems();
                // The revive panel needs a non-guide level, revives left and a UIManager;
                // otherwise the loss comes at once.
                if (levelType != LEVEL_TYPE.Guide && fuhuotimes < Gameconfig.Instance.playerfuhuocount && UIManager._instance)
                {
                    UIManager._instance.Show(UIModel.FuHuoUI, null, false);
                }
                else
                {
                    GameEnd(false);
                }
                return;
            }
            // While the guide runs, opponent deaths only advance steps 2 and 6 and never reach the
            // last-hero win check below.
            if (levelType == LEVEL_TYPE.Guide && GuideModel.Instance.Is_guild)
            {
                // 引导: the first opponent down leads to the skill step, the second ends the guide
                if (GuideModel.Instance.Guide_id == 2)
                {
                    GuideController.Instance.NextStep();
                }
                else if (GuideModel.Instance.Guide_id == 6)
                {
                    GuideController.Instance.NextStep();
                    GameEnd(true);
                }
                return;
            }
            // No win while the player lies dead waiting on the revive panel; PlayerFuHuo makes the
            // same check after reviving.
            if (started && !HeroManager.IsPalyerDead() && HeroManager.IsOnlyOne())
            {
                GameEnd(true);
            }
        }

        /// <summary>
        /// 玩家复活 after the revive video: a safe point, full hp, a few soldiers.
        /// </summary>
        public void PlayerFuHuo()
        {
            PlayerController player = PlayerController;
            // Ignored when the match is over or the player is alive, so a repeated callback cannot
            // spend a second revive.
            if (Game.instance.gameover || player == null || !HeroManager.IsPalyerDead())
            {
                return;
            }
            fuhuotimes++;
            Vector3 pos;
            GetSecurityRandomPos(out pos);
            player.FuHuo(pos);
            HeroManager.FuHuo(player);
            // Clearing the death-time rank lets GameEnd recompute it if the player dies again.
            Game.instance.Rank = 0;
            for (int i = 0; i < Gameconfig.Instance.fuhuosolidercount; i++)
            {
                GiveSolider(player, null);
            }
            if (Game.instance.fightpanel)
            {
                Game.instance.fightpanel.UpdateKillText();
            }
            if (started && HeroManager.IsOnlyOne())
            {
                GameEnd(true);
            }
        }

        //决战时间到: placed by soldier count among the living heroes
        private void TimeUp()
        {
            PlayerController player = PlayerController;
            if (HeroManager.IsPalyerDead())
            {
                GameEnd(false);
                return;
            }
            // Only heroes with strictly more soldiers rank ahead, so ties favour the player: with
            // the player at 8 and others at 10, 8 and 5, the rank is 2, which is a loss.
            int rank = 1;
            foreach (GameRole hero in HeroManager.Hero_List)
            {
                if (hero != player && hero.cursolidercount > player.cursolidercount)
                {
                    rank++;
                }
            }
            Game.instance.Rank = rank;
            GameEnd(rank == 1);
        }

        /// <summary>
        /// 结束: stops the match, reports stars and the "play" task, then shows the result panel
        /// (fightUI.showGameover) a second later.
        /// </summary>
        public void GameEnd(bool win)
        {
            if (Game.instance.gameover)
            {
                return;
            }
            // Set first, so any later call, from a death handler or TimeUp, returns at the guard
            // above.
            Game.instance.gameover = true;
            if (win)
            {
                // A win forces rank 1. A loss keeps a rank already set, otherwise it becomes the
                // hero count, plus one if the player is dead.
                Game.instance.Rank = 1;
            }
            else if (Game.instance.Rank <= 0)
            {
                Game.instance.Rank = HeroManager.HeroCount + (HeroManager.IsPalyerDead() ? 1 : 0);
            }
            foreach (GameRole hero in HeroManager.Hero_List)
            {
                hero.stopMove();
            }
            if (UIManager._instance)
            {
                UIManager._instance.hidepanel(UIModel.FuHuoUI);
            }
            if (levelType != LEVEL_TYPE.Guide)
            {
                // A rank that earns no stars skips the server call but still counts the play task
                // below.
                int star = Gameconfig.Instance.GetFightStar(Game.instance.Rank);
                if (star != 0)
                {
                    // 段位提升: the grade-up panel when the new star total reaches a higher grade
                    int oldlevel = GradingManager.Instance.GetGradingDefine(GameData.player_data.Data.Star).Level;
                    NetControl.Instance.setUserStart(star, ok =>
                    {
                        if (ok && UIManager._instance && GradingManager.Instance.GetGradingDefine(GameData.player_data.Data.Star).Level > oldlevel)
                        {
                            UIManager._instance.Show(UIModel.GradUpPanel, null, true);
                        }
                    });
                }
                ManagerController.saveTask("play");
            }
            if (CameraController.Instance)
            {
                CameraController.Instance.pullin(1f);
            }
            // The coroutine runs on this component, so the result panel appears only if the battle
            // object is still active a second later.
            StartCoroutine(ShowGameover(win));
        }

        IEnumerator ShowGameover(bool win)
        {
            yield return new WaitForSeconds(1f);
            if (Game.instance.game_over_panel)
            {
                Game.instance.game_over_panel.SetActive(true);
            }
            if (Game.instance.fightpanel)
            {
                Game.instance.fightpanel.showGameover(win);
            }
        }
        #endregion

        #region 新手引导
        /// <summary>
        /// Step 1 gather 3 soldiers, 2 beat the first opponent (soldiers fight in 2 and 6), 3..4
        /// use the slow skill given here (SkillItem moves on to 5), 6 beat the second opponent.
        /// </summary>
        private void UpdateGuide()
        {
            GuideModel guide = GuideModel.Instance;
            // Steps 2 and 6 advance from OnHeroDie, not from here; cases 3 and 5 advance on the
            // first frame they are seen.
            if (!guide.Is_guild || !started)
            {
                return;
            }
            PlayerController player = PlayerController;
            switch (guide.Guide_id)
            {
                case 1:
                    // Reaching 3 soldiers hides the finger and brings in the first opponent.
                    if (player.cursolidercount >= 3)
                    {
                        GuideController.Instance.NextStep();
                        if (Game.instance.fightpanel)
                        {
                            Game.instance.fightpanel.finger.gameObject.SetActive(false);
                        }
                        CreateGuideEnemy();
                    }
                    break;
                case 3:
                    GuideController.Instance.NextStep();
                    // The slow skill is given right after the step advances, so step 4 opens with
                    // it in hand.
                    player.addskill(Gameconfig.skill2.skillid);
                    break;
                case 5:
                    GuideController.Instance.NextStep();
                    CreateGuideEnemy();
                    break;
            }
        }

        //引导对手: near the player, with a few soldiers
        private void CreateGuideEnemy()
        {
            // Offset (10, 0, 10) is about 14.1 units away diagonally. When that falls outside the
            // box, the fallback is a random safe point, or MapCenter if none is found.
            Vector3 pos = PlayerController.transform.position + new Vector3(10, 0, 10);
            if (!IsInSecurityBox(pos))
            {
                GetSecurityRandomPos(out pos);
            }
            // The index is read before the increment, so the first opponent is index 0 and its
            // name carries 1.
            GameObject obj = HeroManager.CreateEnemyMeth(guideEnemyCount, pos.x, pos.z, "敌军" + (guideEnemyCount + 1));
            guideEnemyCount++;
            Enemy enemy = obj.GetComponent<Enemy>();
            // Hit points are overridden after creation, and the top text is refreshed so it shows
            // the new value.
            enemy.Max_hp = Gameconfig.Instance.guideenemyhp;
            enemy.Cur_hp = enemy.Max_hp;
            enemy.setTopHptext();
            for (int i = 0; i < Gameconfig.Instance.guideenemysolider; i++)
            {
                GiveSolider(enemy, null);
            }
            if (Game.instance.fightpanel)
            {
                Game.instance.fightpanel.UpdateKillText();
            }
        }
        #endregion
    }
}
