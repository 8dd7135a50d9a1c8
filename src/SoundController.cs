/*
 * Holds one music source and one click source and plays background music and sound effects,
 * checking the mute flags and volume values held by DataManager before each play. Most effects are
 * spawned as pooled SoundEffect objects so several can overlap, while click sounds and music reuse
 * the two fixed AudioSources.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
    public AudioClip LoginSound;
    public GameObject SoundEffect;
    public AudioSource Music, Sound;
    public AudioClip soundClick;
    private static SoundController _instance;
    /// <summary>
    /// The first instance found becomes the singleton; any later SoundController destroys its whole
    /// GameObject.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = GameObject.FindObjectOfType<SoundController>();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    public static SoundController Instance {
        get {
            return _instance;
        }
    }
    public void PlayClickSound()
    {
        if (!DataManager.Instance.SFXMute)
        {
            Sound.clip = soundClick;
            Sound.Play();
            Sound.volume = DataManager.Instance.SFXValue;
        }
    }
    /// <summary>
    /// Returns the spawned pooled object so a looping sound can be despawned later; returns null
    /// when effects are muted or the clip is null.
    /// </summary>
    public GameObject PlaySound (AudioClip clip, bool loop = false) {
        if (!DataManager.Instance.SFXMute && clip != null) {
            GameObject soundobj = SmartPool.Instance.Spawn (SoundEffect, Vector3.zero, Quaternion.identity);
            SoundEffect sound = soundobj.GetComponent<SoundEffect> ();
            sound.SetupSound (clip, DataManager.Instance.SFXValue, loop);
            return soundobj;
        }
        return null;
    }
    public GameObject PlaySound(AudioClip clip,float volume, bool loop = false)
    {
        if (!DataManager.Instance.SFXMute && clip != null)
        {
            GameObject soundobj = SmartPool.Instance.Spawn(SoundEffect, Vector3.zero, Quaternion.identity);
            SoundEffect sound = soundobj.GetComponent<SoundEffect>();
            // The given volume scales the player's setting, e.g. 0.5 with SFXValue 0.8 plays at
            // 0.4.
            sound.SetupSound(clip, volume*DataManager.Instance.SFXValue, loop);
            return soundobj;
        }
        return null;
    }
    public void PlayLoginMusic () {
        if (!DataManager.Instance.BGMMute) {
            Music.mute = false;
            Music.clip = LoginSound;
            Music.Play ();
            Music.volume = DataManager.Instance.BGMValue;
            Music.loop = true;
        }
    }
    public void PlayMusic (AudioClip clip, float volume, bool loop = false) {
        if (!DataManager.Instance.BGMMute && clip != null) {
            // Unmutes first, because TurnOffMusic only sets mute and leaves the clip playing.
            Music.mute = false;
            Music.clip = clip;
            Music.Play ();
            Music.volume = DataManager.Instance.BGMValue * volume;
            Music.loop = loop;
        }
    }
    public void ChangeMusicVolume()
    {
        // Uses BGMValue alone, without the factor that was passed to PlayMusic.
        Music.volume = DataManager.Instance.BGMValue;
    }
    public void TurnOffMusic()
    {
        Music.mute = true;
    }
}
