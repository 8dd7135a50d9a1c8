/*
 * Plays one clip on a pooled object's AudioSource and, unless the clip loops, returns the object
 * to SmartPool once the clip's length has passed.
 */
using UnityEngine;
using DG.Tweening;

public class SoundEffect : MonoBehaviour {
    public AudioSource Sound;
    #region CUSTOM_FUNC
    public void SetupSound (AudioClip clip, bool loop = false) {
        Sound.volume = 1;
        Sound.clip = clip;
        Sound.Play ();
        if (loop == false) {
            // Passing false makes the delay follow Time.timeScale; a looping sound is never
            // despawned here, so the caller must despawn it.
            DOVirtual.DelayedCall (clip.length, delegate {
                SmartPool.Instance.Despawn (gameObject);
            }, false);
        }
    }
    public void SetupSound(AudioClip clip,float volume, bool loop = false)
    {
        Sound.clip = clip;
        Sound.volume = volume;
        Sound.Play();
        if (loop == false) {
            DOVirtual.DelayedCall(clip.length, delegate {
                SmartPool.Instance.Despawn (gameObject);
            }, false);
        }
    }
    #endregion
}
