/*
 * Shows a short floating text tip. Show writes data[0] into the label, sizes the background to the
 * text and resets its position and opacity, then floattext runs a sequence. The sequence waits
 * half a second, rises and fades over two seconds, then deactivates the tip. Tweens from a
 * previous tip are killed first, so calling Show again restarts the animation. DOSequence tags a
 * sequence with a target, so DOTween.Kill on that target can stop it.
 */
using DG.Tweening;
using CodeMonkey.Utils;
using UnityEngine;
using UnityEngine.UI;

public class UItips : UIBase
{
    public Text uitip;
    public RectTransform bgRectTrans;

    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);

        // data must be non-null and hold at least one element.
        uitip.text = data[0].ToString();
        // The move tween targets this same transform, so this stops an earlier rise before the
        // position is reset.
        this.bgRectTrans.DOKill(false);
        this.bgRectTrans.anchoredPosition = new Vector2(0, 480);

        // Width is the text's preferred width plus 80 units of padding; for example, 200-wide text
        // gives a 280 by 60 background.
        bgRectTrans.sizeDelta = new Vector2(uitip.preferredWidth + 80, 60);
        uitip.gameObject.transform.localScale = new Vector3(1, 1, 1);

        var tipCanvasGroup = bgRectTrans.gameObject.GetComponent<CanvasGroup>();
        tipCanvasGroup.alpha = 1;

        floattext(tipCanvasGroup);
    }



    public int getTextwidth()
    {
        Font font = uitip.font;
        // The characters are requested first so that GetCharacterInfo has glyph data; the result
        // is the sum of each character's advance.
        font.RequestCharactersInTexture(uitip.text, uitip.fontSize, uitip.fontStyle);
        CharacterInfo characterInfo = new CharacterInfo();

        //拿到文本
        char[] arr = uitip.text.ToCharArray();

        int width = 0;
        foreach (char c in arr)
        {
            font.GetCharacterInfo(c, out characterInfo, uitip.fontSize);

            width += characterInfo.advance;//width值就是最终值
        }
        return width;
    }

    void floattext(CanvasGroup tipCanvasGroup)
    {
        float time = 2f;

        DOTween.Kill(tipCanvasGroup, false);

        Sequence sequence = tipCanvasGroup.DOSequence();
        sequence.AppendInterval(0.5f);

        var moveTween = tipCanvasGroup.transform.DOLocalMoveY(100, time);
        var fadeTween = tipCanvasGroup.DOFade(0, time);

        sequence.Append(moveTween);
        // Join starts the fade with the move, so both run from 0.5s to 2.5s.
        sequence.Join(fadeTween);

        sequence.AppendCallback(() =>
        {
            this.gameObject.SetActive(false);
        });
    }


    //第二种渐隐方式
    void showtext()
    {
        bgRectTrans.gameObject.transform.DOScaleY(0, 0.6f).OnComplete(() => {
            this.gameObject.SetActive(false);
        });
    }

    void Update()
    {

    }
}
public static class GameObjExt
{
    public static Sequence DOSequence(this UnityEngine.Object target)
    {
        var sequence = DOTween.Sequence();
        sequence.target = target;
        return sequence;
    }
}
