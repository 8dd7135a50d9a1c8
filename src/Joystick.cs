/*
 * A floating on-screen joystick: pressing moves the background image to the touch point, dragging
 * places the handle and stores a clamped input vector, and releasing puts the background back at
 * its rest spot and zeroes the input. The hero is started, rotated and stopped from these events.
 * Horizontal and Vertical fall back to the keyboard axes whenever the stick input is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class Joystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    public Image _bgjtimager;

    public Image _jtimager;
    private Vector3 _inputvector;

    private Vector3 _point;

    private Vector2 _postouch;

    private bool _isRotation;

    public RectTransform TouchArea;

    public bool canTouch;

    Vector2 dragPoint = Vector2.zero;

    /// <summary>
    /// Stick components lie in -1..1 after clamping, so the result ranges from -4 to 4.
    /// </summary>
    public float Horizontal
    {
        get
        {
            if (_inputvector.x != 0)
            {
                return _inputvector.x * 4;
            }
            return Input.GetAxis("Horizontal");
        }
    }
    public float Vertical
    {
        get
        {
            if (_inputvector.z != 0)
            {
                return _inputvector.z * 4;
            }
            return Input.GetAxis("Vertical");
        }
    }
    public bool IsRotation
    {
        get
        {
            return this._isRotation;
        }
        set
        {
            this._isRotation = value;
        }
    }
    /// <summary>
    /// Ranges from 0.5 at rest to 1.0 at full tilt.
    /// </summary>
    public float AnimationSpeed
    {
        get
        {
            return _inputvector.magnitude * 0.5f + 0.5f;
        }
    }

    public void OnPointerDown(PointerEventData Point)
    {
        if (canTouch)
        {
            if (UIGamePlayController.Instance.IsActiveHand)
            {
                UIGamePlayController.Instance.HideHand();
            }
            // Takes the position of the touch that began this frame; when there are no touches,
            // the previous value is kept.
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    this._postouch = Input.GetTouch(i).position;
                }
            }

            // Converts the screen point into TouchArea local space, writing the result back into
            // _postouch.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(this.TouchArea, this._postouch, SmoothCamera2D.instance.mainCamera, out this._postouch))
            {
                this._bgjtimager.transform.position = this.TouchArea.transform.TransformPoint(this._postouch);
            }
            this.OnDrag(Point);

            this._bgjtimager.color = new Color(1f, 1f, 1f, 1f);
            this._jtimager.color = new Color(1f, 1f, 1f, 1f);

            if (GamePlayController.Instance.CurrentHero != null)
            {
                GamePlayController.Instance.CurrentHero.OnMove();
            }
        }
    }
    public void OnPointerUp(PointerEventData Point)
    {
        // Returns the background to its rest position and hides only the handle; zeroing the input
        // makes Horizontal and Vertical read the keyboard axes again.
        this._bgjtimager.rectTransform.anchoredPosition = new Vector3(-170f, -140f, 0f);
        this._jtimager.color = new Color(1f, 1f, 1f, 0f);
        this._inputvector = Vector3.zero;
        this._jtimager.rectTransform.anchoredPosition = Vector3.zero;

        GamePlayController.Instance.CurrentHero.OnStop();
    }
    public void OnDrag(PointerEventData Point)
    {
        if (GamePlayController.Instance.CurrentHero != null && !GamePlayController.Instance.CurrentHero.ignoreJoystick)
        {
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(this._bgjtimager.rectTransform, Point.position, Point.pressEventCamera, out dragPoint))
            {
                // Dividing by the background size gives the offset from its pivot in background
                // widths, e.g. 100 px to the right on a 200 px background gives 0.5, so Horizontal
                // returns 2 and the handle sits 50 px to the right.
                dragPoint.x = dragPoint.x / this._bgjtimager.rectTransform.sizeDelta.x;
                dragPoint.y = dragPoint.y / this._bgjtimager.rectTransform.sizeDelta.y;
                _inputvector = new Vector3(dragPoint.x, 0, dragPoint.y);
                // Vectors longer than 1 are normalized, which keeps the handle within half the
                // background size.
                _inputvector = (_inputvector.magnitude > 1.0f) ? _inputvector.normalized : _inputvector;

                this._jtimager.rectTransform.localPosition = new Vector3(_inputvector.x *
                                (this._bgjtimager.rectTransform.sizeDelta.x / 2), _inputvector.z * (this._bgjtimager.rectTransform.sizeDelta.y / 2));
            }
            RotationPlayer();
        }
    }
    public void RotationPlayer()
    {
        
        // Turning is skipped while IsRotation is set; otherwise the angle comes from the handle's
        // direction away from the centre.
        if (!_isRotation)
        {
            
            Vector2 dir = this._jtimager.rectTransform.transform.localPosition.normalized;
            float angle = ToolsHelper.CalculateAngle(dir);
            GamePlayController.Instance.CurrentHero.RotatePlayerByJoystick(angle);
            
        }
    }
}
