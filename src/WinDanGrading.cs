/*
 * Loads a rank table from a JSON resource at start, logs the player's current rank and stars, and
 * recomputes them after each OnChangeLevel call. Start reads the "DanGrading" array through
 * LoadJson. GetNowLevel then clamps the level, finds the first entry whose TotalLevel reaches it
 * and derives stars from that entry. Setting DanGradingNowLevel also raises DanGradingMaxLevel,
 * which only records the highest level reached.
 */
using UnityEngine;
using LitJson;

public class WinDanGrading : MonoBehaviour
{
   
    JsonData DanGradingData;
    public int DanGradingNowLevel //当前段位等级
    {
        get
        {
            return _DanGradingNowLevel;
        }
        set
        {
            // Negative input becomes 0, and the max level only ever follows upward.
            value = value < 0 ? 0 : value;
            _DanGradingNowLevel = value;
            if (_DanGradingNowLevel > _DanGradingMaxLevel)
            {
                _DanGradingMaxLevel = _DanGradingNowLevel;
            } 
        }
    }
    //用来和当前段位等级进行计算
    public int DanGradingMaxLevel
    {
        get
        {
            return _DanGradingMaxLevel;
        }
        set
        {
            _DanGradingMaxLevel = value;
        }
    }
    int _DanGradingNowLevel;
    int _DanGradingMaxLevel;
    // Start is called before the first frame update
    void Start()
    {        
        string FilePath = "Demo_solmeto/DanGrading";

        // GetNowLevel, and so OnChangeLevel, rely on this array, so Start must have run first.
        DanGradingData = LoadJson(FilePath)["DanGrading"];
        InitUi();
    }

    void InitUi() { 
        
        GetNowLevel();       
    }

    //模拟玩家升级降级
    public void OnChangeLevel(int num) {

        DanGradingNowLevel += num;
        GetNowLevel();
    }

    void GetNowLevel() {

        int index = 0;
        int DanGradingDataCount = DanGradingData.Count;

        //当DanGradingNowLevel大于最大段位的TotalLevel时，就取最大段位
        if (DanGradingNowLevel > (int)DanGradingData[DanGradingDataCount - 1]["TotalLevel"])
        {
            DanGradingNowLevel = (int)DanGradingData[DanGradingDataCount - 1]["TotalLevel"];
        }
        

        for (int j = 0; j < DanGradingDataCount; j++){

            int TotalLevel = (int)DanGradingData[j]["TotalLevel"];
            // Falls back to the last entry if no TotalLevel reaches the level.
            if (DanGradingNowLevel <= TotalLevel || j== DanGradingData.Count-1)
            {
                index = j;//找到段位索引
                break;
            }
           

        }

        JsonData DanGradingNowData = DanGradingData[index];
        Debug.Log("NowLevel" + DanGradingNowLevel);

        // Stars = level - TotalLevel + MaxStars; with TotalLevel 6, MaxStars 3 and level 5 this
        // gives 2.
        Debug.Log("当前段位为:" + DanGradingData[index]["Type"]+ (DanGradingNowLevel  - (int)DanGradingNowData["TotalLevel"]+(int)DanGradingNowData["MaxStars"])+"星");

    }

    #region 加载配置

    //获取json获取配置组件
    JsonData LoadJson(string FileName)
    {

        JsonData data = null;
        //获取文件
        TextAsset ta = (TextAsset)Resources.Load(FileName);
        // On a missing file only a log line is written and null is returned.
        if (ta == null) { Debug.Log("find json file faild!"); }
        else
        {
            //将文本反序列化
            data = JsonMapper.ToObject(ta.text);
        }
        return data;

    }
    #endregion

}
