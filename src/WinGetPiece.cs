/*
 * A popup that stores a piece id and count, parsed as ints from the string form of data[0] and
 * data[1].
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获得碎片
/// </summary>
public class WinGetPiece : UIBase
{

    int piece_id;
    int piece_count;

    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);
        piece_id = int.Parse(data[0].ToString());
        piece_count = int.Parse(data[1].ToString());
    }
}
