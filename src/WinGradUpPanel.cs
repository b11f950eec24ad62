/*
 * Shows the player's current grade: the star count selects a grading definition, whose icon, name
 * and color fill the panel.
 */
using CodeMonkey.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WinGradUpPanel : UIBase
{
    public Image GradIcon;
    public Text GradName;


    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);
        changeGrad();
    }

    public void changeGrad()
    {
        int star = GameData.player_data.Data.Star;
        GradingDefine define = Singleton<Managers.GradingManager>.Instance.GetGradingDefine(star);
        // The icon loads from Resources at "Image/GradUp/" plus the definition's Icon value;
        // overrideSprite is drawn in place of the assigned sprite.
        GradIcon.overrideSprite = Resources.Load<Sprite>("Image/GradUp/" + define.Icon);
        // Resizes the image to the loaded sprite's own pixel size.
        GradIcon.SetNativeSize();
        GradName.text = define.Name;
        GradName.color = UtilsClass.GetColorFromString(define.color);
    }
}
