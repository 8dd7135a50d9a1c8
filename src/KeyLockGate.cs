/*
 * Key pickup tied to its parent LockGate. Start waits 0.1 s, then copies the KeyPairID that the
 * parent's Start assigns and attaches a number label on the Item sorting layer. Touching the
 * player plays a sound, shows the matching key icon in the UI and returns the key to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KeyLockGate : MonoBehaviour {
    public int KeyPairID;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        // Requires the direct parent to carry a LockGate.
        KeyPairID = gameObject.transform.parent.gameObject.GetComponent<LockGate>().KeyPairID;

        GameObject go = Instantiate(DataManager.Instance.GamePlayResource.PrefabKeyNumber, transform);
        go.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        go.transform.localPosition = new Vector3(0.2f, -0.1f, 0);

        go.GetComponent<Renderer>().sortingLayerName = "Item";

        var txtMesh = go.GetComponentInChildren<TextMesh>();
        txtMesh.text = KeyPairID.ToString();
        txtMesh.gameObject.GetComponent<Renderer>().sortingLayerName = "Item";
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.gameObject.tag == "Player")
        {
            SoundController.Instance.PlaySound(AssetBundleController.Instance.LoadFromBundleSound("0_key"), false);

            UIGamePlayController.Instance.ShowKeyIcon(KeyPairID);
            SmartPool.Instance.Despawn(gameObject);
        }
    }
}
