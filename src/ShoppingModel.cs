/*
 * Holds shop prices, free-reward amounts and claim counters in one lazily created instance. Every
 * property reads or writes its field directly, with no checks. Nothing here saves the values, so a
 * new instance starts from the defaults below.
 */
using DataModel;

using Managers;

using Newtonsoft.Json.Linq;





public class ShoppingModel {

	private static ShoppingModel _instance;

	/// <summary>

	/// 免费钻石

	/// </summary>

	private int free_diamonds = 5;

	/// <summary>

	/// 免费碎片

	/// </summary>

	private int free_fragment = 5;

	/// <summary>

	/// 免费金币

	/// </summary>

	private int free_coin = 2;


	//普通箱子钻石价格

	private int common_box = 20;

	//精致箱子钻石价格

	private int delicate_box = 10;

	//豪华箱子钻石价格

	private int luxury_box = 5;
	//免费获取钻石的次数
	private int free_diamons_time = 0;
	//免费获取碎片的次数
	private int free_fragment_time = 0;
	//水晶获取次数
	private int crystal_time = 0;
	private int ad_coin1_count = 2;
	/// <summary>
	/// Created on first access and kept for the life of the process.
	/// </summary>
	public static ShoppingModel Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ShoppingModel();

			}
			return _instance;

		}

	}



	/// <summary>
	/// Setters accept any int, including negatives, so callers must keep counts and prices in
	/// range.
	/// </summary>
	public int Free_diamonds
	{

		get
		{
			return free_diamonds;
		}
		set
		{
			free_diamonds = value;
		}

	}

	public int Free_fragment
	{

		get
		{
			return free_fragment;
		}
		set
		{
			free_fragment = value;
		}

	}

	public int Free_coin
	{

		get
		{

			return free_coin;
		}
		set
		{
			free_coin = value;
		}

	}

	public int Common_box
	{
		get
		{
			return common_box;
		}
		set
		{
			common_box = value;
		}

	}



	public int Delicate_box
	{
		get
		{
			return delicate_box;
		}
		set
		{
			delicate_box = value;
		}

	}

	public int Luxury_box
	{
		get
		{
			return luxury_box;
		}
		set
		{
			luxury_box = value;
		}

	}
	public int Free_diamons_time
	{
		get
		{
			return free_diamons_time;
		}
		set
		{
			free_diamons_time = value;
		}
	}
	public int Free_fragment_time
	{
		get
		{

			return free_fragment_time;
		}
		set
		{
			free_fragment_time = value;
		}
	}
	public int Crystal_time
	{
		get
		{
			return crystal_time;
		}
		set
		{
			crystal_time = value;
		}
	}
	public int Ad_coin1_count
	{
		get
		{
			return ad_coin1_count;
		}
		set
		{
			ad_coin1_count = value;
		}
	}

}
