/*
 * Shows the active hero's name and fighting power above a list of soldier rows. ShowRoleData looks
 * up the role for the player's id through Gameconfig and falls back to the first entry of
 * role_data. UpdateAndShow then reuses, creates or hides SoldierItem children so there is one
 * active row per role_soldier_data entry, each set up with its index and roleList. Show calls
 * ShowRoleData first because the rows need roleList.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoldierUIView : UIBase
{
    [SerializeField]
    [Tooltip("英雄头像ICON")]
    public GameObject role_icon;

    [SerializeField]
    [Tooltip("英雄名称")]
    public GameObject role_name;

    [SerializeField]
    [Tooltip("英雄战力")]
    public GameObject role_fight;

    [SerializeField]
    [Tooltip("士兵信息-item盒子")]
    public GameObject soldier_content;

    [SerializeField]
    [Tooltip("士兵预支体")]
    public GameObject soldier_item;


    RoleList roleList;
    public void Start()
    {
        Show();
    }
    public override void Show(object[] data = null, bool needblack = false)
    {
        base.Show(data, needblack);
        ShowRoleData(); 
        UpdateAndShow();
    }

   public void ShowRoleData()
    {
        roleList = Gameconfig.Instance.GetRole(GameData.player_data.Data.Player_id);
        // With no match, the first role in role_data is used, which requires that list to be
        // non-empty.
        if (roleList == null)
        {
            Debug.Log("当前没有正在使用的英雄，数据错误");
            roleList = GameData.role_data.Data[0];
        }

        role_name.GetComponent<Text>().text =  GameData.player_data.Data.Name;
        // Role_fighting is indexed by the role's Quality, so Quality must be a valid index into
        // it.
        role_fight.GetComponent<Text>().text = "<color=#FFFFFF>大哥战力 </color><color=#FFFB60>" + roleList.Role_fighting[roleList.Quality] + "</color>";

    }

    void UpdateAndShow()
    {
        int soclidercount = GameData.role_soldier_data.Data.Count;
        if(soclidercount > 0)
        {
            soldier_content.SetActive(true);
            int childcount = soldier_content.transform.childCount;
            // Loops over the larger count. For example, 3 soldiers and 5 children reuse 0 to 2 and
            // hide 3 and 4; 5 soldiers and 3 children reuse 0 to 2 and create 3 and 4.
            int maxcount = soclidercount > childcount ? soclidercount : childcount;
            for(int i=0;i< maxcount;i++)
            {
                if(i >= childcount)
                {
                    GameObject go = Instantiate(soldier_item, soldier_content.transform);
                    go.SetActive(true);
                    go.GetComponent<SoldierItem>().Init(i, roleList);
                }
                else if(i >= soclidercount)
                {
                    soldier_content.transform.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    GameObject go = soldier_content.transform.GetChild(i).gameObject;
                    go.SetActive(true);
                    go.GetComponent<SoldierItem>().Init(i, roleList);
                }
            }
        }
        else
        {
            soldier_content.SetActive(false);
        }
    }

    public void DevelopRole()
    {
        // Switches MainGameUI to its page 0; this panel stays as it is.
        UIManager._instance.getpanel<MainGameUI>(UIModel.MainGameUI).changepage(0);
    }
}
