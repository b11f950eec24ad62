/*
 * Sets ai_type 1, which makes BeAttack flee while below half of Max_solider. A nearby enemy is
 * chased at two thirds of Max_solider or in the final phase. Above half, hunting replaces the
 * resource search.
 */
using UnityEngine;

public class WSAI:BaseAI {
    public override void InitData() {
        ai_type = 1;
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
    protected override bool isActiveAttack() {
        // Float division: Max_solider 20 gives 13.33, so 14 soldiers are needed.
        return enemy.cursolidercount >= Max_solider * 2 / 3f;
    }
    protected override int getFindMinResCall() {
        int nCode = -1;
        if (enemy.cursolidercount > Max_solider / 2) {
            nCode = FindEnemy(enemy.cursolidercount);
        }
        return nCode;
    }
}
