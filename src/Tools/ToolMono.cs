using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Tools
{
    /// <summary>
    /// 场景物体工具
    /// </summary>
    public static class ToolMono
    {
        //设置按钮是否可点击
        public static void SetBtnInteractable(Button btn, bool interactable)
        {
            if (btn != null && btn.interactable != interactable)
            {
                btn.interactable = interactable;
            }
        }

        //设置物体显示隐藏, only when the state changes
        public static void SetObjActive(GameObject obj, bool active)
        {
            if (obj != null && obj.activeSelf != active)
            {
                obj.SetActive(active);
            }
        }

        //点是否在导航网格上
        public static bool IsPointInNev(Vector3 pos)
        {
            NavMeshHit hit;
            return NavMesh.SamplePosition(pos, out hit, 1f, -1);
        }

        //从from指向to的水平方向, e.g. (target, self) is the way away from target
        public static Vector3 GetDirection(Vector3 from, Vector3 to)
        {
            Vector3 dir = to - from;
            dir.y = 0;
            return dir.normalized;
        }
    }
}
