/*
 * Provides a screen transition made of two panels, down and up, moved vertically with DOTween
 * tweens. A positive direction closes them to y -500 and 365. Any other direction opens them to
 * ±1200 and deactivates the object after 0.5 s. SetFading first snaps the panels to the opposite
 * end, then tweens them, and starts RetutnFading on the main menu, which reopens them after 0.7 s.
 * CanUsingBack is true only while the object is inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using DG.Tweening;

public class Fading : MonoBehaviour 
{
    public static Fading _Instance;
    public GameObject down;
    public GameObject up;

    private int fadeDir = -1;

    public bool isFading = false;




    /// <summary>
    /// Set by the first Fading to run Awake. Duplicates destroy their own GameObject.
    /// </summary>
    public static Fading Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        // Even the kept instance starts hidden. FadeDirection or SetFading reactivates it.
        this.gameObject.SetActive(false);
    }

	public bool CanUsingBack
	{
        get { return !this.gameObject.activeSelf; }
	}

    public void FadeDirection(int direction)
    {
        // Becomes the last sibling so it draws above the other UI under the same parent.
        this.gameObject.transform.SetAsLastSibling();
        fadeDir = direction;
        this.gameObject.SetActive(true);

        if (direction>0)
        {
            UIMainMenu.Instance.BottomLeftObject.SetActive(false);
            down.transform.DOLocalMoveY(-500, 0.5f);
            up.transform.DOLocalMoveY(365, 0.5f);
        }
        else
        {
            UIMainMenu.Instance.BottomLeftObject.SetActive(false);

            down.transform.DOLocalMoveY(-1200,0.5f);
            up.transform.DOLocalMoveY(1200, 0.5f);
            DOVirtual.DelayedCall(0.5f, () =>
            {
                this.gameObject.SetActive(false);
            });
        }
    }


    /// <summary>
    /// Snapping first makes every call play a full tween. For example, direction 1 starts the
    /// panels at ±1200 and closes them to -500 and 365 over 0.5 s.
    /// </summary>
    public void SetFading(int direction,bool active = true)
    {
        this.gameObject.transform.SetAsLastSibling();
        this.gameObject.SetActive(true);
        if (direction > 0)
        {
            down.transform.localPosition = new Vector3(0, -1200,0);
            up.transform.localPosition = new Vector3(0, 1200,0);
        }
        else
        {
            down.transform.localPosition = new Vector3(0f, -500f, 0);
            up.transform.localPosition = new Vector3(0f, 365f, 0);
        }
        

        fadeDir = direction;
        // Runs on the menu: a non-positive direction hides this object after 0.5s, before the wait ends.
        UIMainMenu.Instance.StartCoroutine(RetutnFading(active));
        if (direction > 0)
        {
            UIMainMenu.Instance.BottomLeftObject.SetActive(false);
            down.transform.DOLocalMoveY(-500, 0.5f);
            up.transform.DOLocalMoveY(365, 0.5f);
        }
        else
        {
            UIMainMenu.Instance.BottomLeftObject.SetActive(false);
            down.transform.DOLocalMoveY(-1200, 0.5f);
            up.transform.DOLocalMoveY(1200, 0.5f);
            DOVirtual.DelayedCall(0.5f, () =>
            {
                this.gameObject.SetActive(false);
            });
        }
    }
    public IEnumerator RetutnFading(bool active)
    {
        // The 0.7 s wait outlasts the 0.5 s close tween, so the panels finish closing before they
        // reopen.
        yield return new WaitForSeconds(0.7f);
        FadeDirection(-1);
        if (active)
        {
            UIMainMenu.Instance.CheckActive(true);
        }
        else
        {
            // When active is false, the menu gets CheckActive(false) with a callback that calls
            // RequestStack.
            UIMainMenu.Instance.CheckActive(false, () => { UIMainMenu.Instance.RequestStack(); });
        }
        

    }



}
