/*
 * Shows the player's coin and diamond counts in the top bar and opens related panels. The labels
 * redraw from GameData on the updatetopui event and on coin or diamond change events, whose value
 * is ignored. Both add buttons switch the main scroll to page 3.
 */
using DG.Tweening;

using Newtonsoft.Json.Linq;



using Tools;

using UnityEngine;

using UnityEngine.UI;



public class PlayerDataUIView : MonoBehaviour

{


	[Tooltip("钻石显示")]

	public Text diamonds_lab;

	[Tooltip("金币显示")]
	public Text coin_lab;
	// Use this for initialization

	void Start()
	{
		updateui();
		EventDispatcher.Instace.addEventListener("updatetopui", updateui);
        ManagerController.CoinChange += OnCoinChanged;
        ManagerController.DiamonChange += OnCoinChanged;
    }

    private void OnDestroy()
    {
        EventDispatcher.Instace.removeEventListener("updatetopui", updateui);
        ManagerController.CoinChange -= OnCoinChanged;
        ManagerController.DiamonChange -= OnCoinChanged;
    }

    private void OnCoinChanged(int value)
    {
        updateui();
    }

	public void updateui(Event evt=null)
    {
        
        coin_lab.text = GameData.player_data.Data.Coin + "";
        diamonds_lab.text = GameData.player_data.Data.Diamonds + "";
    }


    public void AddDiamonds()

	{
		GoToShopPanle();
	}
	public void AddCoin()
	{
		GoToShopPanle();
	}

	void GoToShopPanle()
    {
		UIManager._instance.getpanel<MainGameUI>(UIModel.MainGameUI).changepage(3);
	}

	public void opensetting()

	{

		Transform setpanel = UIManager._instance.Show(UIModel.setpanel, null, true).transform;
		// SetIsOnWithoutNotify sets the toggles without firing their listeners, and a stored state
		// of 0 shows as on.
		setpanel.Find("AudioToggle").GetComponent<Toggle>().SetIsOnWithoutNotify(GameData.player_data.Data.Audio_state == 0);
		setpanel.Find("MusicToggle").GetComponent<Toggle>().SetIsOnWithoutNotify(GameData.player_data.Data.Music_state == 0);
		AdControl.Instance.saveAppStaticCum("9002");
	}
}
