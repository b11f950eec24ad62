/*
 * Sets ai_type 2 and tunes BaseAI's thresholds. An enemy within attack_round is chased once
 * soldiers reach half of Max_solider. Above a third of Max_solider, an enemy hunt with an
 * int.MaxValue count replaces the resource search.
 */
using UnityEngine;
/// <summary>
/// 平衡Ai类型
/// </summary>
public class MFAI:BaseAI {
    public override void InitData() {
        ai_type = 2;
        base.InitData();
    }
    protected override void  SonCheckAttackRound() {
        int nCode = checkAttackRound();
        if (nCode != 1) {
            if (nCode == 2) {
                if (isActiveAttack()) {
                    move_type = AITag.move_run;
                    move_target = round_attack_target;
                    move_target_type = 3;
                }
            }
        }
    }
    protected override bool isActiveAttack() {
        return  enemy.cursolidercount >= Max_solider / 2f;
    }
    protected override int FindEnemy() {
        return FindEnemy(int.MaxValue);
    }
    protected override int  getFindMinResCall() {
        int nCode = -1;
        // Integer division: Max_solider 20 gives 6, so hunting needs 7 soldiers.
        if (enemy.cursolidercount > Max_solider / 3) {
            nCode = FindEnemy(int.MaxValue);
        }        
        return nCode;
    }
}
