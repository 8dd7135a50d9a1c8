/*
 * Pause panel that stops game time while shown and keeps the music and sound settings in
 * DataManager in step with its sliders and toggles. OnShow freezes time, hides the astrology mini
 * map if that controller exists, and loads the stored values into the controls. OnHide sets the
 * time scale back to 1 and writes the slider values back.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelPause : MonoBehaviour
{
    public Slider BGMslider;
    public Slider SFXslider;
    public Toggle BGMMute;
    public Toggle SFXMute;
    /// <summary>
    /// 初始化UI数据
    /// </summary>
    public void OnShow()
    {
        // A time scale of zero halts scaled time, so scaled-time gameplay stays frozen until
        // OnHide sets it back to 1.
        Time.timeScale = 0;

        if(MapAstrologyController.Instance != null)
            MapAstrologyController.Instance.ShowMiniMap(false);
        gameObject.SetActive(true);
        BGMMute.isOn = DataManager.Instance.BGMMute;
        SFXMute.isOn = DataManager.Instance.SFXMute;

        BGMslider.value = DataManager.Instance.BGMValue;
        SFXslider.value = DataManager.Instance.SFXValue;
    }

    public void BGMsliderOnValueChange(float value)
    {
        DataManager.Instance.BGMValue = value;
    }
    public void SFXsliderOnValueChange(float value)
    {
        DataManager.Instance.SFXValue = value;
    }
    public void OnHide()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);

        DataManager.Instance.BGMValue = BGMslider.value;
        DataManager.Instance.SFXValue = SFXslider.value;
    }
    /// <summary>
    /// BGM是否静音
    /// </summary>
    public void OnBGMMuteClick(bool vaule)
    {
        DataManager.Instance.BGMMute = vaule;
        // Unmuting restarts background music through the gameplay controller; muting turns music
        // off through SoundController.
        if (vaule==false)
        {
            UIGamePlayController.Instance.PlayBackGroundMusic();
        }
        else
        {
            SoundController.Instance.TurnOffMusic();
        }
    }
    /// <summary>
    /// SFX是否静音
    /// </summary>
    public void OnSFXMuteClick(bool vaule)
    {
        DataManager.Instance.SFXMute = vaule;
    }
    /// <summary>
    /// 设置回主页
    /// </summary>
    public void OnbtnHomeClick()
    {
        // Slider values are saved before handing off to the gameplay controller's home action, the
        // same as in OnHide.
        DataManager.Instance.BGMValue = BGMslider.value;
        DataManager.Instance.SFXValue = SFXslider.value;
        UIGamePlayController.Instance.OnBtnHomeClick();
    }
}
