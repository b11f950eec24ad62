/*
 * A skill button. setskillId loads the skill's id, cooldown, area, duration and target; onclick
 * makes the target's GameRole use the skill and asks Game to remove it. Update runs a countdown
 * while isStartTime is set, showing the seconds left and a shrinking fill, then re-enables the
 * button. During guide step 4 a finger hint alternates between two sprites until the skill is
 * used.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;

public class SkillItem : MonoBehaviour
{
    void Start()
    {
        // Start needs a child named FillImage that has an Image, and a Button on this object.
        filledImage = transform.Find("FillImage").GetComponent<Image>();
        gameObject.GetComponent<Button>().onClick.AddListener(onclick);
        filledImage.gameObject.SetActive(false);
    }

    void Update()
    {
        if (isStartTime)
        {
            // Example: with coldTime 6 and timer 1.5, the label reads 4.5s and fillAmount is 0.75.
            timer += Time.deltaTime;
            skilltime.text = (coldTime - timer).ToString("#0.0")+"s";
            filledImage.fillAmount = (coldTime - timer) / coldTime;
            if (timer >= coldTime)
            {
                filledImage.fillAmount = 0;
                timer = 0;
                isStartTime = false;
                gameObject.GetComponent<Button>().interactable = true;
                skilltime.text = "";
            }
        }
    }


    private float timer = 0;
    public  Image skillicon;

    public  Text skilltime;

    private Image filledImage = null;

    private bool isStartTime = false;

    private int skillid = 0;//技能表ID

    private float atkarea = 0;

    private float duartion = 0;

    private GameObject target = null;

    private GameRole targetgamerole = null;

    private GameObject[] hittargets = null;

    private float coldTime = 6f;

    private int finalskillid = 0;

    public void setskillId(Gameconfig.Skill skill, GameObject _target)
    {
        skillid = skill.skillid;
        skilltime.text = "";
        coldTime = skill.cd;
        atkarea = skill.atkarea;
        duartion = skill.duartion;
        target = _target;
        // targetgamerole is looked up only for a non-null target, and useskill checks the same
        // target before calling it.
        if (target)
        {
            targetgamerole = target.GetComponent<GameRole>();
        }
        finalskillid = skill.skillid;

        Transform finger_t = transform.Find("finger");
        is_use = false;
        if (finger_t)
        {
            if (GuideModel.Instance.Guide_id == 4)
            {
                finger_t.gameObject.SetActive(true);
                finger = finger_t.gameObject;
                FingerChange();
            }else
            {
                finger_t.gameObject.SetActive(false);
            }
        }
    }

    public int getskillId()
    {
        return skillid;
    }
    
    public GameObject getskilltarget()
    {
        return target;
    }

    private void useskill()
    {
        if (target)
        {
            targetgamerole.useskill(skillid, duartion, atkarea);
        }
    }

    public void onclick()
    {
        is_use = true;
        useskill();
        //减速技能,新手引导
        if (skillid == 2 && GuideModel.Instance.Is_guild && GuideModel.Instance.Guide_id == 4)
        {
            GuideController.Instance.NextStep();
            //新手引导使用技能
            AdControl.Instance.saveAppStaticCum("2005");
        }
        Game.instance.removeskill(skillid);
    }

    //技能手指
    public Sprite[] finger_arr;
    private GameObject finger;

    private int index = 0;
    void FingerChange()
    {
        if (is_use)
        {
            return;
        }
        // Flips index between 0 and 1 and reschedules itself every 0.55 s, so finger_arr needs two
        // sprites. Once onclick sets is_use, the next scheduled call returns and the loop ends.
        index = index != 0 ? 0 : 1;
        finger.GetComponent<Image>().sprite = finger_arr[index];
        Invoke("FingerChange", 0.55f);
    }
    private bool is_use = false;
}
