using Battle;
using UnityEngine;

/// <summary>
/// AI 查找: the nearest free pickup or rival hero for the computer heroes, over the lists that
/// CBattle's managers keep.
/// </summary>
public class FindContrller
{
    private static FindContrller _instance;
    public static FindContrller Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FindContrller();
            }
            return _instance;
        }
    }

    //是否在安全区外
    public bool CheckIsblackArea(Enemy enemy)
    {
        return !CBattle.Instance.IsInSecurityBox(enemy.transform.position);
    }

    //安全区内随机点, at height y
    public Vector3 getRandomPoint(float y)
    {
        Vector3 pos;
        CBattle.Instance.GetSecurityRandomPos(out pos);
        pos.y = y;
        return pos;
    }

    /// <summary>
    /// The nearest free soldier, skill or buff within radius (its parent is SoliderBox, SkillBox or
    /// BuffBox), or null.
    /// </summary>
    public GameObject getMinRes(Vector3 pos, float radius)
    {
        BattleResManager manager = CBattle.Instance.BattleResManager;
        Res res = Closer(pos, radius, null, manager.SoldierResManager.GetRecentRes(pos));
        res = Closer(pos, radius, res, manager.SkillResManager.GetRecentRes(pos));
        res = Closer(pos, radius, res, manager.BuffResManager.GetRecentRes(pos));
        return res ? res.gameObject : null;
    }

    /// <summary>
    /// The nearest free chest, skill or buff within radius, and soldiers too when includeSoldiers,
    /// or null.
    /// </summary>
    public Res getMinRes(Vector3 pos, float radius, bool includeSoldiers)
    {
        BattleResManager manager = CBattle.Instance.BattleResManager;
        Res res = Closer(pos, radius, null, manager.ChestResManager.GetRecentRes(pos));
        res = Closer(pos, radius, res, manager.SkillResManager.GetRecentRes(pos));
        res = Closer(pos, radius, res, manager.BuffResManager.GetRecentRes(pos));
        if (includeSoldiers)
        {
            res = Closer(pos, radius, res, manager.SoldierResManager.GetRecentRes(pos));
        }
        return res;
    }

    private Res Closer(Vector3 pos, float radius, Res best, Res other)
    {
        if (!other || other.State != ResState.Wait || Vector3.Distance(pos, other.transform.position) > radius)
        {
            return best;
        }
        if (!best || Vector3.SqrMagnitude(other.transform.position - pos) < Vector3.SqrMagnitude(best.transform.position - pos))
        {
            return other;
        }
        return best;
    }

    /// <summary>
    /// The nearest rival hero within radius that can be attacked and has fewer soldiers than
    /// soliderCount, or null. The result is a GameRole that also converts to its GameObject.
    /// </summary>
    public GameRole getMinEnemy(GameObject self, Vector3 pos, int soliderCount, float radius)
    {
        GameRole min_enemy = null;
        float min = radius * radius;
        foreach (GameRole hero in CBattle.Instance.HeroManager.Hero_List)
        {
            if (hero.gameObject == self || !hero.IsCanBeAttack() || hero.cursolidercount >= soliderCount)
            {
                continue;
            }
            float dis = Vector3.SqrMagnitude(hero.transform.position - pos);
            if (dis <= min)
            {
                min = dis;
                min_enemy = hero;
            }
        }
        return min_enemy;
    }
}
