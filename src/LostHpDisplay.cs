/*
 * Shows a floating number or text above a target that rises and fades, then goes back to
 * SmartPool. Each SetUpdate overload writes the text to both meshes, starts them black, records
 * the start time and launches FateAway, which starts itself again each step until the alpha
 * reaches zero or the target is gone.
 */
using System.Collections;
using UnityEngine;

public class LostHpDisplay : MonoBehaviour
{
    public TextMesh txt;
    public TextMesh txtShadow;

    private Color textColor;
    private Color shadowColor;

    private float time;
    private float timeAlive = 1f;
    private float speed = .5f;

	Vector3 position = new Vector3 ();

	public void SetUpdate(int hp, Transform target, Color txtcolor)
	{
		txt.text = string.Empty;
		// Positive values get a leading plus; negative ones keep the minus from ToString, and zero
		// shows as "0".
		if (hp > 0)
		{
			txt.text = "+";
		}
		txt.text += hp.ToString();
        txtShadow.text = txt.text;

		position = target.position;
        
        textColor = txtcolor;
        shadowColor = Color.black;
		txt.color = shadowColor;
        txtShadow.color = shadowColor;
		this.time = Time.time;
        StartCoroutine(FateAway(target));
	}
    public void SetUpdate(string text, Transform target, Color txtcolor)
    {
        txt.text = text.ToString();
        txtShadow.text = txt.text;

        position = target.position;

        textColor = txtcolor;
        shadowColor = Color.black;
        txt.color = shadowColor;
        txtShadow.color = shadowColor;
        this.time = Time.time;

        StartCoroutine(FateAway(target));
    }
    IEnumerator FateAway(Transform target)
    {
        yield return new WaitForSeconds(Time.fixedDeltaTime);
        if (target != null)
        {
            position.x = target.position.x;
            // Height grows with elapsed time: 0.2 above the target plus 0.5 per second.
            position.y = target.position.y + .2f + speed * (Time.time - time);
        }
        else
        {
            SmartPool.Instance.Despawn(gameObject);
        }
        gameObject.transform.position = position;

        // timeAlive is 1, so alpha drops by 0.02 each step; from an alpha of 1, about 50 steps
        // bring it to zero.
        textColor.a -= .02f * timeAlive;
        shadowColor.a -= .02f * timeAlive;

        txt.color = textColor;
        txtShadow.color = shadowColor;

        if (txt.color.a > 0)
        {
            if (target != null)
            {
                StartCoroutine(FateAway(target));
            }
            else
            {
                SmartPool.Instance.Despawn(gameObject);
            }
        }
        else
        {
            SmartPool.Instance.Despawn(gameObject);
        }

    }
}
