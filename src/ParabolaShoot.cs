/*
 * Flies a pooled projectile toward a target Transform along an arc, then applies damage and
 * returns it to the "fightpool" spawn pool. The spawner sets target_trans, atkobj and atkhp, then
 * calls shoot. LateUpdate moves the projectile each frame while isshoot is true, and recycle
 * resets the state so the object can be spawned again.
 */
using PathologicalGames;
using UnityEngine;

public class ParabolaShoot : MonoBehaviour {
    public float speed = 10f;                                 //投射速度  
    public float min_distance = 0.5f;                        //最小距离  
    public Transform target_trans;                        //目标位置  

    /// <summary>
    /// Straight-line distance at launch, used as the denominator for the arc angle.
    /// </summary>
    float distanceToTarget;

    Transform m_trans;
    bool move_flag = true;

    [HideInInspector] //设置这个属性,不在属性窗口显示
    public GameObject atkobj; //攻击方

    [HideInInspector] //设置这个属性,不在属性窗口显示
    public int atkhp;

    bool isshoot = false; //是否进入发射状态 
    SpawnPool fightpool;
    TrailRenderer trailcomponet;
    // Use this for initialization  
    void Start () {
	}

    void OnEnable () {
        // Fetched on every enable, because pooled objects are re-enabled when reused.
        trailcomponet = gameObject.GetComponent<TrailRenderer>();
    }

    public void shoot () {
        fightpool = PoolManager.Pools["fightpool"];
        m_trans = this.transform;

        // Without a target the projectile goes straight back to the pool.
        if (!target_trans) {
            recycle();
            return;
        }

        trailcomponet.enabled = true;
        // Clears the trail left over from this object's previous flight.
        trailcomponet.Clear();
        distanceToTarget = Vector3.Distance(m_trans.position, target_trans.position);


        isshoot = true;
        move_flag = true;
    }

    void recycle () {
        trailcomponet.enabled = false;
        fightpool.Despawn(transform);
        isshoot = false;
        target_trans = null;
        move_flag = false;
    }

    // Update is called once per frame  
    void LateUpdate () {
        if (isshoot) {
            if (!target_trans) {
                recycle();
                return;
            }
            if (move_flag) {

                Vector3 targetPos = target_trans.position;

                m_trans.LookAt(targetPos);

                // The pitch grows with the share of distance still left. At launch the share is 1,
                // giving 45° (clamped to 42); halfway it gives 22.5°; near the target it gives
                // close to 0, so the arc levels out. A target that moved farther away is capped at
                // the launch value.
                float fAngle = Mathf.Min(1.0f,
                    Vector3.Distance(m_trans.position, targetPos) /
                    distanceToTarget) * 45;

                m_trans.rotation = m_trans.rotation
                    * Quaternion.Euler(Mathf.Clamp(-fAngle, -42, 42), 0, 0);

                float distance = Vector3.Distance(m_trans.position, target_trans.position);

                // Within min_distance the projectile counts as arrived; the damage is applied on
                // the next LateUpdate.
                if (distance < min_distance) {
                    move_flag = false;
                }
                // The step is capped at the remaining distance.
                m_trans.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, distance));			//move the bullet  
            } else {
                if (target_trans) {
                    m_trans.position = target_trans.position;
                    // The target must carry a GameRole, since behit is called on it.
                    target_trans.gameObject.GetComponent<GameRole>().behit(atkhp, atkobj, Battel.HitType.None);
                }
                recycle();
                return;
            }
        }
    }
}
