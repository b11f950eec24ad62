using Battel;
using UnityEngine;

/// <summary>
/// 可被攻击的物体: a role or a chest.
/// </summary>
public interface IBeHit
{
    //受击半径, added to the attacker's own to get the stopping distance
    float Minidistance { get; }
    void behit(int hit, GameObject attack_obj, HitType hitType);
    bool IsCanBeAttack();
}
