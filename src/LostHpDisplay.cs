using System.Collections;
using UnityEngine;

public class LostHpDisplay : MonoBehaviour
{
    public TextMesh txt;
    public TextMesh txtShadow;

    private Color color1;
    private Color color2;

    private float time;
    private float timeAlive = 1f;
    private float speed = .5f;

	Vector3 tmp = new Vector3 ();

	public void SetUpdate(int hp, Transform target, Color txtcolor)
	{
		txt.text = string.Empty;
		if (hp > 0)
		{
			txt.text = "+";
		}
		txt.text += hp.ToString();
        txtShadow.text = txt.text;

		tmp = target.position;
        
        color1 = txtcolor;
        color2 = Color.black;
		txt.color = color2;
        txtShadow.color = color2;
		this.time = Time.time;
        StartCoroutine(FateAway(target));
	}
    public void SetUpdate(string text, Transform target, Color txtcolor)
    {
        txt.text = text.ToString();
        txtShadow.text = txt.text;

        tmp = target.position;

        color1 = txtcolor;
        color2 = Color.black;
        txt.color = color2;
        txtShadow.color = color2;
        this.time = Time.time;

        StartCoroutine(FateAway(target));
    }
    IEnumerator FateAway(Transform target)
    {
        yield return new WaitForSeconds(Time.fixedDeltaTime);
        if (target != null)
        {
            tmp.x = target.position.x;
            tmp.y = target.position.y + .2f + speed * (Time.time - time);
        }
        else
        {
            SmartPool.Instance.Despawn(gameObject);
        }
        gameObject.transform.position = tmp;

        color1.a -= .02f * timeAlive;
        color2.a -= .02f * timeAlive;

        txt.color = color1;
        txtShadow.color = color2;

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
