/*
 * Shows the red-packet balance from GameData and hides its object when Config.IsOpenRedBag is
 * false. It redraws the label on each NetControl.RedBagChanged and opens the RMBView panel on the
 * withdrawal click.
 */
using UnityEngine.UI;
using UnityEngine;

public class RedBagControll : MonoBehaviour
{
    [Tooltip("红包显示")]
    public Text RedBag_lab;

    private void Start()
    {
        NetControl.RedBagChanged += OnRedBagChange;
        gameObject.SetActive(Config.IsOpenRedBag);
        OnRedBagChange();
    }

    private void OnDestroy()
    {
        NetControl.RedBagChanged -= OnRedBagChange;
    }

    public void OnRedBagChange()
    {
        this.RedBag_lab.text = "" + GameData.Redbalance_data.Data.Money;
    }

    public void OnClickWithdrawal()
    {
        Debug.LogFormat("点击提现");
        UIManager._instance.Show(UIModel.RMBView);
    }
}
