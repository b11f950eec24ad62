/*
 * Shows stamina against its maximum and counts down the time to the next refill once a second.
 * TiliTimeDown, started from Start by InvokeRepeating, hides the timer at full stamina. Otherwise
 * it decrements the remaining seconds and, on reaching zero, calls
 * ManagerController.changeTili(0).
 */
using DG.Tweening;

using Newtonsoft.Json;

using System;




using Tools;

using UnityEngine;

using UnityEngine.UI;



public class TiliControll : MonoBehaviour

{

	[Tooltip("体力显示")]
	public Text tili_lab;


	[Tooltip("体力自动回复时间")]

	public Text tili_timer_lab;

	private bool is_down = false;

	// Use this for initialization

	void Start()
	{
        
		ManagerController.TiliChange += changeTili;
		InvokeRepeating("TiliTimeDown", 0, 1);
	}
	private void OnDestroy()
	{

		ManagerController.TiliChange -= changeTili;
	}

	private void OnEnable()
	{
		ManagerController.changeTili(0);
	}

	void changeTili(int value)
	{
		// Negative stamina is clamped to 0 before display.
		if (GameData.player_data.Data.Tili < 0)
		{
			GameData.player_data.Data.Tili = 0;
		}

		tili_lab.text = GameData.player_data.Data.Tili + "/" + Gameconfig.Instance.max_tili;
	}

	void TiliTimeDown()
	{

		if (GameData.player_data.Data.Tili >= Gameconfig.Instance.max_tili)
		{

			Tools.ToolMono.SetObjActive(tili_timer_lab.gameObject, false);
			is_down = false;
			return;
		}

		// When the remaining time is zero or below and stamina is under the maximum, the tick does
		// nothing until something resets the time.
		if (GameData.player_data.Data.Tili_left_time > 0)
		{
			is_down = true;
			Tools.ToolMono.SetObjActive(tili_timer_lab.gameObject, true);
			GameData.player_data.Data.Tili_left_time -= 1;

			if (GameData.player_data.Data.Tili_left_time <= 0)
			{
				ManagerController.changeTili(0);
				if (GameData.player_data.Data.Tili >= Gameconfig.Instance.max_tili)
				{
					tili_timer_lab.gameObject.SetActive(false);
				}

			}

			// With 125 seconds left, the label shows 02:05.
			int minutes = (int)Math.Floor((double)(GameData.player_data.Data.Tili_left_time / 60));
			int seconds = GameData.player_data.Data.Tili_left_time % 60;		
            if (gameObject.activeSelf)
            {
				tili_timer_lab.text = string.Format("{0:D2}:{1:D2}", minutes, seconds);
			}
			


        }
    }

	public void AddTili()

	{
		UIManager._instance.Show(UIModel.WinAddTili, null, true);
		AdControl.Instance.saveAppStaticCum("6001");
	}


}
