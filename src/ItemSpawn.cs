using Battle;
using UnityEngine;

/// <summary>
/// 刷新点: the scene object "ItemSpawn" whose children hold the pickups (SkillBox, SoliderBox,
/// BuffBox, ChestBox) and the heroes (playerborn, enemyborn).
/// </summary>
public class ItemSpawn : MonoBehaviour
{
    public static ItemSpawn _instance;

    public Transform SkillBox;
    public Transform SoliderBox;
    public Transform BuffBox;
    public Transform ChestBox;
    public Transform playerborn;
    public Transform enemyborn;

    private void Awake()
    {
        _instance = this;
        SkillBox = FindBox(SkillBox, "SkillBox");
        SoliderBox = FindBox(SoliderBox, "SoliderBox");
        BuffBox = FindBox(BuffBox, "BuffBox");
        ChestBox = FindBox(ChestBox, "ChestBox");
        playerborn = FindBox(playerborn, "playerborn");
        enemyborn = FindBox(enemyborn, "enemyborn");
    }

    //没有绑定时按名字找子物体, or make it
    Transform FindBox(Transform box, string name)
    {
        if (box)
        {
            return box;
        }
        box = transform.Find(name);
        if (box == null)
        {
            box = new GameObject(name).transform;
            box.SetParent(transform);
        }
        return box;
    }

    //决战阶段, as CBattle says
    public bool IsFinal()
    {
        return CBattle.Instance && CBattle.Instance.IsFinal();
    }
}
