/*
 * The level's camera rig: the main camera follows the hero with damping, can shake for a moment,
 * and carries the astrology minimap camera and its mask.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour
{
    public static SmoothCamera2D instance;

    public Camera mainCamera;
    public Camera MiniMapCamera;
    public GameObject minimapMask;

    /// <summary>How fast the camera closes on the hero; the fraction of the gap closed per second.</summary>
    public float damping = 5f;

    private Transform target;
    private float defaultSize;
    private float shakeTime;
    private float shakeAmount;

    void Awake()
    {
        instance = this;
        defaultSize = mainCamera.orthographicSize;
    }

    /// <summary>
    /// Follows the hero in play (GamePlayController.LoadHero), starting on it.
    /// </summary>
    public void SetUpCamera()
    {
        target = GamePlayController.Instance.CurrentHero.transform;
        Vector3 position = mainCamera.transform.position;
        mainCamera.transform.position = new Vector3(target.position.x, target.position.y, position.z);
    }

    public void ShakeCamera(float duration, float amount)
    {
        shakeTime = duration;
        shakeAmount = amount;
    }

    /// <summary>Shows twice the usual area (debug key Z).</summary>
    public void ZoomOutCamera()
    {
        mainCamera.orthographicSize = defaultSize * 2;
    }

    /// <summary>
    /// Moves by scaled time, so the camera holds still while the game is paused (a boss entrance
    /// places it by hand then).
    /// </summary>
    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        Vector3 position = mainCamera.transform.position;
        Vector3 destination = new Vector3(target.position.x, target.position.y, position.z);
        position = Vector3.Lerp(position, destination, damping * Time.deltaTime);
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            position += new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
        }
        mainCamera.transform.position = position;
    }
}
