/*
 * The game's button, a UnityEngine.UI.Button: a pointer click plays the click sound and runs the
 * action given to SetUpEvent. Disabling it (as a Button) or SuspendClick stops clicks;
 * OnDisableButton/OnEnableButton only grey or restore the look. The tutorial lifts buttons out of
 * their panel; ReturnParent puts one back under the parent it had at Awake.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIButton : Button
{
    /// <summary>The red dot shown by ShowNotification; a button may have none.</summary>
    public GameObject notification;

    private UnityAction action;
    private bool isPlaySound = true;
    private float delayClick;
    private float nextClickTime;
    private bool isSuspend;

    private Transform originalParent;
    private Image image;
    private Color originalColor;

    void Awake()
    {
        originalParent = transform.parent;
        image = GetComponent<Image>();
        if (image != null)
        {
            originalColor = image.color;
        }
    }

    public void SetUpEvent(UnityAction action)
    {
        SetUpEvent(action, true);
    }

    /// <summary>
    /// isPlaySound false: the click plays no click sound (dialog, end-screen and list buttons).
    /// </summary>
    public void SetUpEvent(UnityAction action, bool isPlaySound)
    {
        this.action = action;
        this.isPlaySound = isPlaySound;
        this.delayClick = 0;
    }

    /// <summary>
    /// After a click, further clicks are ignored for delayClick seconds (the back buttons, so a
    /// second tap during the closing fade does nothing).
    /// </summary>
    public void SetUpEvent(UnityAction action, float delayClick)
    {
        this.action = action;
        this.isPlaySound = true;
        this.delayClick = delayClick;
    }

    public UnityAction GetAction()
    {
        return action;
    }

    public void ReturnParent()
    {
        transform.SetParent(originalParent);
    }

    public void SuspendClick(bool isSuspend)
    {
        this.isSuspend = isSuspend;
    }

    public void OnDisableButton()
    {
        if (image != null)
        {
            image.color = Color.gray;
        }
    }

    public void OnEnableButton()
    {
        if (image != null)
        {
            image.color = originalColor;
        }
    }

    public void ShowNotification()
    {
        if (notification != null)
        {
            notification.SetActive(true);
        }
    }

    public void HideNotification()
    {
        if (notification != null)
        {
            notification.SetActive(false);
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Unity's event system sends no click to a disabled component (callers set enabled).
        if (!enabled || isSuspend)
        {
            return;
        }
        if (delayClick > 0)
        {
            if (Time.unscaledTime < nextClickTime)
            {
                return;
            }
            nextClickTime = Time.unscaledTime + delayClick;
        }
        if (isPlaySound)
        {
            SoundController.Instance.PlayClickSound();
        }
        if (action != null)
        {
            action();
        }
    }
}
