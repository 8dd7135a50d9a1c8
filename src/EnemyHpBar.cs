/*
 * The small HP bar above a creep or an explosive tree. Hidden until its owner is hit (OnShow);
 * then it shows for a few seconds, its progress scaled in x to the HP its owner (the IShowHP
 * above it) has left.
 */
using UnityEngine;

public class EnemyHpBar : MonoBehaviour
{
    public GameObject bar;
    public Transform progress;
    public float showTime = 2f;

    private IShowHP owner;
    private float timeLeft;

    void Awake()
    {
        owner = GetComponentInParent<IShowHP>();
    }

    void OnEnable()
    {
        timeLeft = 0;
        bar.SetActive(false);
    }

    public void OnShow()
    {
        timeLeft = showTime;
        bar.SetActive(true);
    }

    void Update()
    {
        if (timeLeft <= 0)
        {
            return;
        }
        progress.localScale = new Vector3(owner.OnGetPercentHp(), 1, 1);
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            bar.SetActive(false);
        }
    }
}
