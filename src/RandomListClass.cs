using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 随机取元素
/// </summary>
public class RandomListClass
{
    /// <summary>
    /// count different elements of src in random order (all of them when count is larger).
    /// </summary>
    public static IList<T> GetRandomChilds<T>(T[] src, int count)
    {
        List<T> list = new List<T>(src);
        // Partial Fisher-Yates: the first count places get random picks.
        count = Mathf.Min(count, list.Count);
        for (int i = 0; i < count; i++)
        {
            int j = Random.Range(i, list.Count);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
        return list.GetRange(0, count);
    }
}
