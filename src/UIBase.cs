/*
 * Base class for panels: Show is an empty hook for subclasses, Hide deactivates the panel and
 * moves it to the first sibling so it draws behind its siblings, and PopWin plays a short bounce.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIBase : MonoBehaviour
{
    public virtual void Show(object[] data = null, bool needblack = false)
    {
    }
    public virtual void Hide()
    {
        if(this.gameObject.activeSelf){
            this.gameObject.SetActive(false);
            this.transform.SetAsFirstSibling();
        }
    }
    public void PopWin(){
            // Killing running tweens first lets repeated calls restart cleanly: scale grows to
            // 1.03 in 0.1 seconds and returns to 1 in another 0.1 seconds.
            this.transform.DOKill();
            this.transform.localScale = new Vector3(1,1,1);
            this.transform.DOSequence()
                .Append(this.transform.DOScale(new Vector3(1.03f,1.03f,1.03f),0.1f))
                .Append(this.transform.DOScale(new Vector3(1,1,1),0.1f));
        }
}
