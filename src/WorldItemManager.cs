using UnityEngine;

/// <summary>
/// 场景物品: shows world items such as the red bag that flies from an opened chest to the player.
/// </summary>
public class WorldItemManager : MonoBehaviour
{
    public static WorldItemManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// A red bag (Prefabs/RedBag, or a bare object) at pos that flies to attacker; when it gets
    /// there the player has a red bag to open on the main screen.
    /// </summary>
    public void CreateRedBag(Vector3 pos, GameObject attacker)
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/RedBag");
        GameObject obj = prefab ? Instantiate(prefab, pos + Vector3.up, Quaternion.identity) : new GameObject("RedBag");
        obj.name = "RedBag";
        obj.transform.position = pos + Vector3.up;
        RedBagItem item = obj.GetComponent<RedBagItem>();
        if (item == null)
        {
            item = obj.AddComponent<RedBagItem>();
        }
        item.target = attacker ? attacker.transform : null;
    }
}
