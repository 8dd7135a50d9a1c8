/*
 * Grass tile that plays a shake animation when any collider enters its trigger, with roughly a
 * one-in-ten chance of a firefly effect, and drops back to idle on exit. Its parent group fades it
 * to half alpha or back to full, and it turns off its collider and itself while off screen.
 */
using UnityEngine;

public class Grass : MonoBehaviour
{
    private Animator _grassanim;
    private SpriteRenderer _spgrasss;
    private BoxCollider2D bc2D;

    // Use this for initialization
    private void Start()
    {
        bc2D = GetComponent<BoxCollider2D>();
        _grassanim = GetComponent<Animator>();
        _spgrasss = GetComponent<SpriteRenderer>();
    }

    public void SetActiveBoxCollider2D(bool active)
    {
        bc2D.enabled = active;
    }

    public void SetAlpha()
    {
        _spgrasss.color = new Color(1, 1, 1, 0.5f);
    }

    public void ReturnAlpha()
    {
        _spgrasss.color = new Color(1, 1, 1, 1);
    }

    private void OnTriggerEnter2D(Collider2D target)
    {
        _grassanim.enabled = true;
        _grassanim.SetTrigger("grassvibrate");
        // The integer Random.Range leaves out the upper bound, so it draws 0–99; only 0–9 pass,
        // about 10% of entries.
        if (Random.Range(0, 100) < 10)
            GamePlayController.Instance.ShowEffectFireFlies(gameObject.transform.position, Quaternion.identity);
    }

    private void OnTriggerExit2D(Collider2D target)
    {
        _grassanim.SetTrigger("idle");
        // The animator goes back to idle and is then switched off, so it only runs while something
        // is inside the trigger.
        _grassanim.enabled = false;
    }

    private void OnBecameInvisible()
    {
        bc2D.enabled = false;
        enabled = false;
    }

    private void OnBecameVisible()
    {
        bc2D.enabled = true;
        enabled = true;
    }
}
