/// <summary>
/// 基础AI
/// </summary>
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Drives an enemy through two string-keyed state machines, Move_type for travel toward move_target
/// and State_type for decisions. Subclasses set ai_type before calling InitData and override the
/// strength thresholds and the per-frame nearby-enemy check.
/// </summary>
public class BaseAI:MonoBehaviour {
    /// <summary>
    /// check_round is the radius passed to getMinEnemy by FindMinEnemy. attack_round is the radius
    /// for checkAttackRound, and FindMinRes searches at twice it (20) and then four times it (40).
    /// </summary>
    protected float check_round = 250;
    protected float attack_round = 10;
    public string move_type;
    public string state_type;
    public float move_state_time;
    public float state_time;
    protected float game_time;
    /// <summary>
    /// Values 0, 1 and 2 choose is_pursuit in InitData. Value 3 makes Update and BeAttack return at
    /// once.
    /// </summary>
    protected int ai_type;

    protected bool is_pursuit;
    protected Enemy enemy;
    public GameObject move_target;
    /// <summary>
    /// 0 is a SoliderBox pickup, 1 a SkillBox, 2 a BuffBox, 3 a role to attack, and 4 the point
    /// move_target_point, which needs no object. FindMinRes leaves -1 for any other box, and Move
    /// then returns 1.
    /// </summary>
    public int move_target_type;
    protected Vector3 move_target_point;
    public float dis;
    public bool isMove;
    public Vector3 random_point;
    protected GameObject Attack_target;
    protected GameObject min_res_obj;
    protected int min_res_type;
    protected GameObject min_enemy_obj;
    protected GameObject escape_target;
    public Vector3 escape_direc;
    private float release_time;
    private float next_release_time;
    private List<int> skill_id_arr1 = new List<int> { 5,1,3,4,2};
    private List<int> skill_id_arr2 = new List<int> {2,3,4,1,5};
    private Dictionary<int, Gameconfig.Skill> skill_direct = new Dictionary<int, Gameconfig.Skill>();
    protected GameObject round_attack_target;
    /// <summary>
    /// state_time resets only when the value changes. Code that writes state_type directly keeps
    /// the timer running, and that timer drives the 1.3 s empty pause and the 7.5 s escape limit.
    /// </summary>
    protected string State_type {
        get => state_type;
        set {
            if (state_type != value) {
                state_time = 0;
            }
            state_type = value;
        }
    }

    /// <summary>
    /// Works like State_type: move_state_time, which times the 2 s move_turn, resets only on a real
    /// change.
    /// </summary>
    protected string Move_type{
        get => move_type;
        set {
            if (move_type != value) {
                move_state_time = 0;
            }
            move_type = value;
        }
    }
    protected int Max_solider {
        get => enemy.Maxsolidernumber;
    }
    /// <summary>
    /// Must run before Update does anything, because Update returns while enemy is null.
    /// </summary>
    public virtual void InitData() {
        switch (ai_type) {
            case 0:
                is_pursuit = true;
                break;
            case 1:
                is_pursuit = false;
                break;
            case 2:
                is_pursuit = true;
                break;
        }
        move_state_time = 0;
        state_time = 0f;
        game_time = 0;
        move_type = AITag.move_wait;
        state_type = AITag.state_find_min_res;
        enemy = gameObject.GetComponent<Enemy>();
        enemy.is_pursuit = is_pursuit;
        // The first skill release comes 1 to 3 s of attacking after start.
        next_release_time = UnityEngine.Random.Range(1f, 3f);
        release_time = next_release_time;
        escape_direc = Vector3.zero;
        // Clearing first lets InitData run again, since Dictionary.Add throws on a duplicate key.
        skill_direct.Clear();
        skill_direct.Add(1, Gameconfig.skill1);
        skill_direct.Add(2, Gameconfig.skill2);
        skill_direct.Add(3, Gameconfig.skill3);
        skill_direct.Add(4, Gameconfig.skill4);
        skill_direct.Add(5, Gameconfig.skill5);
    }

    private void Update() {
        // The AI stays idle until initialized, after game over, for the guide type 3, and while
        // its role is in the Wait state.
        if (enemy == null||Game.instance.gameover ||ai_type==3 ||enemy.Role_State == RoleState.Wait) return;
        move_state_time += Time.deltaTime;
        state_time += Time.deltaTime;
        game_time += Time.deltaTime;
        // Inside the black area, the AI runs toward the origin and skips every other decision this
        // frame.
        if (FindContrller.Instance.CheckIsblackArea(enemy)) {
            RunToCircle();
            return;
        }

        // In the final phase every AI runs at the main player as a role target, and the
        // nearby-enemy check is skipped. Because this writes the field, move_state_time is not
        // reset.
        if (ItemSpawn._instance.IsFinal()) {            
            move_type = AITag.move_run;
            move_target = Game.instance.mainpalyer;
            move_target_type = 3;
        }else{
            SonCheckAttackRound();         
        }
        // Movement is handled before decisions, so checkStateType sees what this frame's Move
        // changed.
        checkMoveType();
        checkStateType();
    }

    protected virtual void  SonCheckAttackRound() {
    }

    /// <summary>
    /// Move codes: 1 means the target is gone or invalid, so search again. 2 means still
    /// travelling. 3 means it arrived within 3 units: attack a role, otherwise search again. 4
    /// means unreachable, so search again while Move_type stays run.
    /// </summary>
    protected void checkMoveType() {
        switch (Move_type) {
            case AITag.move_wait:              
                break;

            case AITag.move_run:
                int nCode= Move();
                if (nCode == 1) {                    
                    State_type = AITag.state_find_min_res;
                    Move_type = AITag.move_wait;
                }else if(nCode==2){
                    
                } else if (nCode == 3) {
                    Move_type = AITag.move_wait;
                    if (move_target_type == 3) {                        
                        State_type = AITag.state_attack;
                    } else {
                        State_type = AITag.state_find_min_res;
                    }
                }
                else if (nCode == 4) {                    
                    State_type = AITag.state_find_min_res;
                }

                break;

            // A turn lasts 2 s after it starts. While escaping, it then resumes running through
            // the field, so the turn timer is not reset. Otherwise the AI waits and searches for
            // resources.
            case AITag.move_turn:
                if (move_state_time > 2) {
                    if (State_type == AITag.state_escape) {
                        move_type = AITag.move_run;
                    } else {
                        Move_type = AITag.move_wait;
                        State_type = AITag.state_find_min_res;
                    }
                }
                break;

            default:
                break;
        }
    }

    protected void checkStateType() {
        int nCode = -1;
        // getEsCapeDirect keeps a non-zero direction, so clearing it outside escape forces a fresh
        // direction for the next escape.
        if (State_type != AITag.state_escape) {
            escape_direc = Vector3.zero;
        }

        switch (State_type) {
            case AITag.state_empty:
                // state_empty is set after each search, so the search repeats about every 1.3 s.
                if (state_time > 1.3f) {                    
                    State_type = AITag.state_find_min_res;
                }
                break;
            case AITag.state_attack:
                nCode = Attack();
                // Attack returns 1 when the target is invalid or more than 10 units away. It
                // returns 2 when the target stays within range.
                switch (nCode) {
                    case 1:
                        state_type = AITag.state_find_min_res;
                        break;
                    case 2:
                        // Example with Max_solider 20: the base AI breaks off only below 20 / 5 =
                        // 4 soldiers. It never breaks off in the final phase.
                        if (!ItemSpawn._instance.IsFinal() && isAttackEscape()) {                            
                            State_type = AITag.state_escape;
                            getEsCapeDirect(Attack_target);
                        }
                        break;
                    case 3:
                        state_type = AITag.state_find_min_res;
                        break;
                }
                break;
            case AITag.state_escape:
                nCode = Escape();
                // Escape returns 1 when the target is gone, 7.5 s have passed, or the distance
                // exceeds 10. It returns 3 inside the black area and 4 while fleeing.
                switch (nCode) {
                    case 1:
                        Move_type = AITag.move_wait;
                        State_type = AITag.state_find_min_res;
                        escape_direc = Vector3.zero;
                        break;

                    case 2:
                        transform.LookAt(escape_target.transform);
                        Move_type = AITag.move_wait;
                        State_type = AITag.state_attack;
                        Attack_target = escape_target;
                        escape_direc = Vector3.zero;
                        break;

                    case 3:
                        if (Move_type != AITag.move_turn) {
                            Move_type = AITag.move_turn;
                        }
                        escape_direc = Vector3.zero;
                        break;

                    default:
                        break;
                }
                break;
            case AITag.state_find_min_enemy:
                nCode = FindEnemy(enemy.cursolidercount, true);
                break;
            
            case AITag.state_find_min_res:
                // Returns -1 when the AI is too weak to hunt and 1 when no enemy was found. Both
                // cases fall back to a resource search. When it returns 2, FindEnemy has already
                // set a role target and run.
                nCode = getFindMinResCall();
                if (nCode == 1 || nCode == -1) {
                    nCode = FindMinRes();                    
                    State_type = AITag.state_empty;
                    if (nCode == 1) {
                        move_target = min_res_obj;
                        move_target_type = min_res_type;
                        Move_type = AITag.move_run;
                    } else {
                        Move_type = AITag.move_wait;
                        // With no resource within 40 units, the AI wanders to a random point.
                        RandomMove();
                    }
                }
                break;
            
            default:
                break;
        }
    }

    protected virtual bool isAttackEscape() {
        // Integer division: Max_solider 23 gives 23 / 5 = 4, so the AI escapes with 3 or fewer
        // soldiers.
        return enemy.cursolidercount < Max_solider / 5;
    }

    protected virtual bool isActiveAttack(){
        return  enemy.cursolidercount >= 8;
    }

    protected virtual int FindEnemy() {
        return FindEnemy(enemy.cursolidercount);
    }

    /// <summary>
    /// FindMinEnemy returns 1 for none found and 2 for found. On 2 the enemy becomes a type 3
    /// target and the AI runs. Either way the state becomes state_empty. The caller's count goes
    /// through to getMinEnemy unchanged.
    /// </summary>
    protected int FindEnemy(int solider_count, bool isRandomMove = true) {
        int nCode = FindMinEnemy(solider_count);
        State_type = AITag.state_empty;
        if (nCode == 1) {
            Move_type = AITag.move_wait;
            if (isRandomMove) {
                RandomMove();
                return nCode;
            }
        } else {
            move_target = min_enemy_obj;
            move_target_type = 3;
            // This writes the field, so move_state_time keeps its value.
            move_type = AITag.move_run;
        }
        return nCode;
    }

    protected virtual int getFindMinResCall() {
        int nCode = -1;
        if (isActiveAttack()) {            
            // At or above capacity, it passes one more than the current count to getMinEnemy.
            if (enemy.cursolidercount >= Max_solider) {
                nCode = FindEnemy(enemy.cursolidercount + 1);
            } else {
                nCode = FindEnemy(enemy.cursolidercount);
            }
        }
        return nCode;
    }

    protected int Move() {
        // Unity's bool conversion is also false for destroyed objects. Type 4 steers to a point,
        // so it needs no object.
        if (!move_target && move_target_type != 4) return 1;
        Vector3 target_pos = new Vector3();
        bool isMove = false;
        switch (move_target_type) {
            case 0:
                // A soldier pickup is dropped once that soldier leaves the Wait state.
                if(move_target.GetComponent<Soldier>().Role_State != RoleState.Wait)
                {
                    return 1;
                }
                target_pos = move_target.transform.position;
                isMove = true;
                break;
            case 1:
                target_pos = move_target.transform.position;
                isMove = true;
                break;
            case 3:
                if (move_target.GetComponent<GameRole>().invisible) {
                    return 1;
                }
                target_pos = move_target.transform.position;
                // Storing the role here gives the attack state its target when Move returns 3.
                Attack_target = move_target;
                isMove = true;
                break;
            case 2:
                target_pos = move_target.transform.position;
                isMove = true;
                break;
            case 4:
                target_pos = move_target_point;
                isMove = true;
                break;
            default:
                break;
        }
        this.isMove = isMove;
        if (!isMove) {
            return 1;
        }
        // AIMove returns the remaining distance, or -1 when the navigation target can't be
        // reached.
        float dis = gameObject.GetComponent<Enemy>().AIMove(target_pos);
        this.dis = dis;
        if (dis == -1) {//target nav不可达
            return 4;
        }

        // Arriving means within 3 units. A soldier target is collected at that moment.
        if (dis <= 3) {
            if (move_target_type == 0) {
                enemy.PickSolider(move_target);
            }
            return 3;
        } else {
            return 2;
        }
    }

    protected void RandomMove() {
        // The random point is requested at the AI's own height.
        Vector3 point = FindContrller.Instance.getRandomPoint(transform.position.y);
        random_point = point;
        enemy.AIMove(point);
    }

    /// <summary>
    /// Both roles must be visible, and the target active and not waiting. Otherwise the attack ends
    /// with 1.
    /// </summary>
    protected int Attack() {
        if (Attack_target && Attack_target.activeSelf && Attack_target.GetComponent<GameRole>().Role_State != RoleState.Wait
        && !Attack_target.GetComponent<GameRole>().invisible && !enemy.invisible) {
            int target_solider_count = Attack_target.GetComponent<GameRole>().cursolidercount;
            // The target's AI is told every frame, so it can flee or fight back through BeAttack.
            if (Attack_target.GetComponent<BaseAI>()) {
                Attack_target.GetComponent<BaseAI>().BeAttack(gameObject);
            }            
            // Stays 1 unless enemy.Attack's callback has run before the switch. A callback result
            // of 3 ends the attack.
            int call_int = 1;
            CheckReleaseSkill(target_solider_count);
            enemy.Attack(Attack_target, (_call_int) => {call_int = _call_int;});
            enemy.setSoliderAtkTarget(Attack_target);
            switch (call_int) {
                case 1:
                case 2:
                default:
                    // Chasing stops beyond 10 units. Closer targets return 2, which lets the
                    // escape check run.
                    if (Vector3.Distance(transform.position, Attack_target.transform.position) > 10) {
                        return 1;
                    } else {
                        return 2;
                    }
                case 3:
                    return 1;
            }
        } else {
            return 1;
        }
    }

    /// <summary>
    /// Ignored while already escaping or attacking. It writes the fields directly, so state_time is
    /// not reset. Example with Max_solider 20: outside the final phase, type 1 flees below 10
    /// soldiers, and any type flees from an attacker with more soldiers. Otherwise it fights back.
    /// </summary>
    public void BeAttack(GameObject obj) {
        if (ai_type == 3) return;
        if (state_type != AITag.state_escape && state_type != AITag.state_attack) {
            if (!ItemSpawn._instance.IsFinal() && ai_type == 1 && enemy.cursolidercount < Max_solider / 2) {
                state_type = AITag.state_escape;
                getEsCapeDirect(obj);
            } else if (!ItemSpawn._instance.IsFinal() && obj.GetComponent<GameRole>().cursolidercount > enemy.cursolidercount) {
                state_type = AITag.state_escape;
                getEsCapeDirect(obj);
            } else {
                state_type = AITag.state_attack;
                Attack_target = obj;
            }
        }
    }

    protected int FindMinRes() {
        // Tries 20 units first, then widens to 40.
        GameObject min_res = FindContrller.Instance.getMinRes(transform.position, attack_round * 2);
        if (min_res == null) {
            min_res = FindContrller.Instance.getMinRes(transform.position, attack_round * 4);
        }

        min_res_type = -1;
        if (min_res != null) {
            min_res_obj = min_res;
            // The box type comes from the parent's name, so every resource found must have a
            // parent.
            string res_name = min_res.transform.parent.name;
            if (res_name == "SkillBox") {
                min_res_type = 1;
            } else if (res_name == "SoliderBox") {
                min_res_type = 0;
            } else if (res_name == "BuffBox") {
                min_res_type = 2;
            }
            return 1;
        } else {
            return 2;
        }
    }

    /// <summary>
    /// Its codes run opposite to FindMinRes: 1 means nothing found and 2 means found.
    /// </summary>
    protected int FindMinEnemy(int cursolidercount) {
        GameObject min_enemy = FindContrller.Instance.getMinEnemy(gameObject, transform.position, cursolidercount, check_round);
        if (min_enemy == null) {
            return 1;
        }
        min_enemy_obj = min_enemy;
        return 2;
    }

    protected int Escape() {
        if (escape_target == null || !escape_target.activeSelf) {
            return 1;
        }
        // State_time is the time since escape began, unless the state was set through the field.
        if (state_time > 7.5f) {
            return 1;
        }

        // Sprint and skill6 are requested on every escape frame.
        enemy.jipao(true);
        enemy.useskill(Gameconfig.skill6.skillid, Gameconfig.skill6.duartion, Gameconfig.skill6.atkarea);
        // escape_direc is an offset from the current position, so the goal keeps moving ahead of
        // the AI.
        gameObject.GetComponent<Enemy>().AIMove(transform.position + escape_direc);
        if (Vector3.Distance(transform.position, escape_target.transform.position) > 10) {
            return 1;
        }

        // Hitting the black area turns the AI toward the origin and returns 3, which starts a 2 s
        // move_turn.
        if (FindContrller.Instance.CheckIsblackArea(enemy)) {
            enemy.AIMove(new Vector3(0, 0, 0));
            return 3;
        }

        return 4;
    }

    /// <summary>
    /// Runs once per escape, because a non-zero escape_direc is kept. Example: self at (10,0,0) and
    /// attacker at (4,0,0) give x=6 and z=0→0.5. The vector normalizes to about (0.996,0,0.083) and
    /// is scaled by 4.5–12. It is then rotated up to ±90° about the up axis, which keeps it on the
    /// side away from the attacker.
    /// </summary>
    protected void getEsCapeDirect(GameObject target) {
        if (escape_direc != Vector3.zero) {
            return;
        }
        float x = transform.position.x - target.transform.position.x;
        float z = transform.position.z - target.transform.position.z;
        // Replacing zero differences with 0.5 keeps the vector from being zero when positions
        // match.
        if (x == 0) {
            x = 0.5f;
        }
        if (z == 0) {
            z = 0.5f;
        }
        Vector3 direction = new Vector3(x, transform.position.y, z);
        direction = direction.normalized;
        direction = direction * (UnityEngine.Random.Range(4.5f, 12));
        direction.y = transform.position.y;
        direction = Quaternion.AngleAxis(UnityEngine.Random.Range(-90f, 90f), Vector3.up) * direction;
        escape_target = target;
        escape_direc = direction;
    }

    protected void RunToCircle() {
        enemy.jipao(true);
        // The origin is taken at the AI's own height.
        enemy.AIMove(new Vector3(0, transform.position.y, 0));
    }

    protected void CheckReleaseSkill(int target_solider_count) {
        // Counts down only while Attack runs, one frame per call.
        release_time -= Time.deltaTime;
        if (release_time <= 0) {
            next_release_time = UnityEngine.Random.Range(1f, 3f);
            release_time = next_release_time;
            List<int> skill_arr = new List<int>();
            // The order list depends on whether the target has more soldiers. Example: with
            // skill_id_arr2 and skill 2 not owned, skill 3 is used first.
            if (target_solider_count > enemy.cursolidercount) {
                skill_arr = skill_id_arr1;
            } else {
                skill_arr = skill_id_arr2;
            }
            // One skill 80% of the time, two skills 20% of the time, taken in list order and
            // skipping skills not owned.
            int skill_could_release_count = UnityEngine.Random.Range(0f, 1f) > 0.2 ? 1 : 2;
            for (int i = 0; i < skill_arr.Count; i++) {
                int skill_id = skill_arr[i];
                if (enemy.skillexist(skill_id)) {
                    enemy.useskill(skill_id, skill_direct[skill_id].duartion, skill_direct[skill_id].atkarea);
                    skill_could_release_count--;
                    if (skill_could_release_count <= 0) {
                        break;
                    }
                }
            }
        }
    }

    protected int checkAttackRound() {
        // Skipped while already chasing a role. The search uses attack_round (10) with an
        // int.MaxValue count.
        if (move_target_type == 3) return 1;
        GameObject min_enemy = FindContrller.Instance.getMinEnemy(gameObject, transform.position, int.MaxValue, attack_round);
        
        if (min_enemy == null) {
            return 1;
        }
        round_attack_target = min_enemy;
        return 2;
    }
}
