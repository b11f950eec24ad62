/*
 * Debug benchmark: F12 with the debug flag on times 1000 searches for a random NavMesh point, logs
 * the elapsed ticks and moves this object to the last point found.
 */
using Tools;
using UnityEngine;
using UnityEngine.AI;

public class NevTest : MonoBehaviour
{
    NavMeshHit navMeshHit;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F12)&& Config.DEBUG_MODLE)
        {
            Reset();
        }
    }
    public void Reset()
    {
        Debug.LogFormat("OnClick");
        Vector3 targetPos = Vector3.zero;
        long stime = Tool.GetNowTick();
        for (int i = 0; i < 1000; i++)
        {
            GetSecurityRandomPos(out targetPos);

        }
        Debug.LogFormat("" + (Tool.GetNowTick() - stime));
        this.transform.position = targetPos;
    }
    /// <summary>
    /// 获取随机点位置
    /// </summary>
    public void GetSecurityRandomPos(out Vector3 pos)
    {
        
        // Makes up to 30 tries, each snapping a random point to the nearest NavMesh spot within 1
        // unit over all areas (mask -1); if every try fails, pos is the origin.
        for (int i = 0; i < 30; ++i)
        {
            pos = Battle.CBattle.Instance.RandomPointInBox2();
            if (NavMesh.SamplePosition(pos, out navMeshHit, 1f, -1))
            {
                pos = navMeshHit.position;
                return;
            }
        }
        pos = Vector3.zero;
    }
}
