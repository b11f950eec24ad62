/// <summary>
/// 新手引导和AI
/// </summary>
using UnityEngine;

/// <summary>
/// ai_type 3 makes BaseAI's Update and BeAttack return at once. Here the AI only runs Move toward
/// GuideModel's player, and it attacks whenever within 5 units.
/// </summary>
public class GuideAi:BaseAI {
    GameObject Target;
    public override void InitData() {
        ai_type = 3;
        base.InitData();
        Attack_target = GuideModel.Instance.Player;
        move_target_type = 3;
        move_target = GuideModel.Instance.Player;
        Move_type = AITag.move_run;
    }
    void Update() {
        int nCode = -1;
        // Nothing happens until InitData has set the player as the target.
        if (!Attack_target)
        {
            return;
        }

        switch(Move_type) {
            case AITag.move_wait:
                break;
            case AITag.move_run:
                nCode = Move();
                switch (nCode) {
                    case 1:break;
                    case 2:break;
                    case 3:
                        // Move returns 3 within 3 units. The state set here is not read by this
                        // Update.
                        State_type = AITag.state_attack;
                        break;
                    default:
                        break;
                }
                break;

            default:break;
        }

        if (Vector3.Distance(transform.position, Attack_target.transform.position) < 5) {
            Attack();
        }
    }
}
