/*
 * Marks a pickable world resource by its type, id and state. BePicking moves the state from Wait
 * to Picked once and hands the resource to the matching manager under CBattle's BattleResManager.
 * By default it then destroys the object. OnEnable resets the state to Wait, so a reactivated
 * object can be picked again.
 */
using Battle;
using UnityEngine;
using static EventType;

public class Res : MonoBehaviour
{
    public ResState State;
    public ResType ResType;
    public int Id;

    /// <summary>
    /// Re-evaluated through CBattle on every read; nothing is cached.
    /// </summary>
    public bool IsInSecurity => CBattle.Instance.IsInSecurityBox(gameObject);

    private void OnEnable()
    {
        State = ResState.Wait;
    }

    internal void Init(ResType resType, int id)
    {
        this.State = ResState.Wait;
        this.ResType = resType;
        this.Id = id;
    }

    public bool BePicking(bool remove = true)
    {
        // Any second pick returns false, so a resource is never handed to a manager twice.
        if (State != ResState.Wait)
            return false;

        State = ResState.Picked;

        // A ResType with no case here still becomes Picked, but no manager is told about it.
        switch (ResType)
        {
            case ResType.Skill:
                CBattle.Instance.BattleResManager.SkillResManager.PickRes(this);
                break;
            case ResType.buff:
                CBattle.Instance.BattleResManager.BuffResManager.PickRes(this);
                break;
            case ResType.Soldier:
                CBattle.Instance.BattleResManager.SoldierResManager.PickRes(this);
                break;
            case ResType.Chest:
                CBattle.Instance.BattleResManager.ChestResManager.PickRes(this);
                break;
        }

        if (remove)
            Destroy(gameObject);

        return true;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only a Soldier still in Wait reacts when it enters a trigger tagged "blackarea"; it is
        // marked picked without being destroyed, and its Soldier component handles the death.
        if (State != ResState.Wait || ResType != ResType.Soldier)
            return;

        if (other.CompareTag("blackarea"))
        {
            BePicking(false);
            GetComponent<Soldier>().die(null);
        }
    }
}
