/*
 * Shows one avatar tile in a chooser: SetUpdata locks or unlocks it against the player's level,
 * picks the matching sprite and marks the avatar in use, while a click passes the tile's data to
 * the settings screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeAvatarItem : MonoBehaviour
{
    [SerializeField] public AvatarData avatarData;
    public GameObject SelectedBg;
    public Image avatar;
    public GameObject goLock;
    public Text TextUnlock;
    public GameObject Used;
    public UIButton btn;

    void Start()
    {
        btn.SetUpEvent(OnbtnClick, false);
    }

    void OnbtnClick()
    {        
        UIMainMenu.Instance.UISetting.OnSelectAvatarClick(avatarData);
    }

    public void ActiveSelectedBg(bool active)
    {
        SelectedBg.SetActive(active);
    }

    public void ActiveUsedBg(bool active)
    {
        Used.SetActive(active);
    }
    
    public void SetUpdata(AvatarData avatarData)
    {
        Used.SetActive(false);
        SelectedBg.SetActive(false);
        this.avatarData = avatarData;
        // Unlocked when the player's level is at least unlockedLevel, e.g. a player at level 5
        // unlocks an avatar with unlockedLevel 5.
        if (avatarData.unlockedLevel <= DataManager.Instance.PlayerData.Level.get())
        {
            goLock.SetActive(false);
            TextUnlock.gameObject.SetActive(false);
            // The sprite is looked up by avatarId plus "_on" when unlocked or "_off" when locked.
            avatar.sprite = DataManager.Instance.GetAvatar(avatarData.avatarId+"_on");
            if (avatarData.avatarId == DataManager.Instance.PlayerData.avataType)
            {
                Used.SetActive(true);
            }
        }
        else
        {            
            goLock.SetActive(true);
            TextUnlock.gameObject.SetActive(true);
            avatar.sprite = DataManager.Instance.GetAvatar(avatarData.avatarId + "_off");
            TextUnlock.text = "Unlock at lv." + avatarData.unlockedLevel;
        }
    }
}
