/*
 * When Config.Instance.IsShowAdIcon is set, Start shows ADIcon and moves each listed transform
 * once by its offset, skipping entries whose transform is null. When it is not set, the icon is
 * hidden and nothing moves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CorObject
{
    public Transform transform; //需要矫正的物体
    public Vector3 offset; //物体偏移量
}
public class ADCorrections : MonoBehaviour
{
    public GameObject ADIcon; //十字架图标
    public List<CorObject> corObjects = new List<CorObject>() { new CorObject()}; //此集合存放需要矫正的各类物体

    void Start()
    {
        ADIcon.SetActive(Config.Instance.IsShowAdIcon);
        if (Config.Instance.IsShowAdIcon)
        {
            for (int i = 0; i < corObjects.Count; i++)
            {
                if (corObjects[i].transform != null)
                {
                    corObjects[i].transform.position += corObjects[i].offset;
                }
                ADIcon.gameObject.SetActive(true);
            }
        }
    }
}
