/*
 * Sets ai_type 0 and keeps BaseAI's hunt thresholds. It chases any enemy within attack_round once
 * it has 8 soldiers, and it breaks off an attack only below 3 soldiers.
 */
using UnityEngine;
/// <summary>
/// 主动攻击型AI
/// </summary>
public class ZHAI:BaseAI {
    public override void InitData() {
        ai_type = 0;
        base.InitData();
    }
    protected override void SonCheckAttackRound() {
        int nCode = checkAttackRound();
        if (nCode != 1) {
            if (nCode == 2) {
                if (ItemSpawn._instance.IsFinal() || isActiveAttack()) {
                    move_type = AITag.move_run;
                    move_target = round_attack_target;
                    move_target_type = 3;
                }
            }
        }
    }
    protected override bool isAttackEscape() {
        return  enemy.cursolidercount<3;
    }
}
