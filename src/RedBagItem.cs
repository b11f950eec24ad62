using UnityEngine;

/// <summary>
/// 红包: rises for a moment, then flies to its target (the player who opened the chest). Taking it
/// marks a red bag to open (TempDataManager.IsHaveRedBag), which MainGameUI opens on its next Show.
/// </summary>
public class RedBagItem : WorldItem
{
    public Transform target;
    public float speed = 15f;
    private float timer;

    protected override void OnUpdate(float deltaTime)
    {
        timer += deltaTime;
        if (timer < 0.5f)
        {
            transform.position += Vector3.up * deltaTime * 2f;
            return;
        }
        if (!target)
        {
            Take();
            return;
        }
        Vector3 end = target.position + Vector3.up;
        transform.position = Vector3.MoveTowards(transform.position, end, speed * deltaTime);
        if (Vector3.Distance(transform.position, end) < 0.2f)
        {
            Take();
        }
    }

    void Take()
    {
        TempDataManager.Instance.IsHaveRedBag = true;
        Destroy(gameObject);
    }
}
