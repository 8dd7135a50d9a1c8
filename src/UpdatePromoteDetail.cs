/*
 * Promotion result screen that compares a hero before and after promotion. SetUpData pushes the
 * screen onto the menu stack, resets every animated element to its start state and fills the two
 * info panels. It then loads the hero's Spine asset with the skin for the new promotion level and
 * starts ShowEffect. ShowEffect fades the hero in, slides the hero aside, scales and moves both
 * info panels and fades in the lights. The OK button appears only after the new-info move ends,
 * and clicking it pops the stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UpdatePromoteDetail : MonoBehaviour
{
    public UpdatePromoteDetailShowHeroInfo oldOne;
    public UpdatePromoteDetailShowHeroInfo newOne;

    public UIButton btnOk;
    public SkeletonGraphic HeroAnim;
    public SkeletonGraphic Light1;
    public Image Light2;
    public Image Light3;
    public GameObject HeroZone;
    public GameObject Info;
    public GameObject LightEffect;
    public GameObject UpgradeEffect;
    public GameObject ApearEffect;
    public HeroUsingModel oldHero;
    public GameObject OldInfo;
    public GameObject NewInfo;
    public GameObject ImgNext;
    public GameObject BtnOk;
    // Start is called before the first frame update
    void Start()
    {
        btnOk.SetUpEvent(OnBtnOkClick);
    }

    public void OnBtnOkClick()
    {
        UIMainMenu.Instance.CurrentUI.Pop();
        gameObject.SetActive(false);
    }

    public void SetUpData(HeroUsingModel oldHero, HeroUsingModel newhero)
    {
        UIMainMenu.Instance.CurrentUI.Push(HOME_PANEL_UI.updatePromoteDetail);
        gameObject.SetActive(true);
        HeroZone.SetActive(false);
        ApearEffect.SetActive(false);
        // Start positions and zero scales are restored on every call, so each showing replays the
        // tweens from the beginning.
        HeroZone.transform.position = new Vector3(0, -2.84f, 0);
        OldInfo.transform.localPosition = new Vector3(85, 0.26f, 0);
        NewInfo.transform.localPosition = new Vector3(85, 0.26f, 0);
        OldInfo.transform.localScale = Vector3.zero;
        NewInfo.transform.localScale = Vector3.zero;
        ImgNext.SetActive(false);
        BtnOk.SetActive(false);
        LightEffect.SetActive(false);
        // Must be set before the two SetupData calls, which read oldHero.heroParameter through
        // UISelectHero.UpdatePromoteDetail to mark changed stats.
        this.oldHero = oldHero;
        oldOne.SetupData(oldHero);
        newOne.SetupData(newhero);
        foreach (var item in DataManager.Instance.uiResource.ListUiHeroResources)
        {
            // The Spine asset comes from the resource entry whose type matches the old hero.
            // Initialize(true) rebuilds the skeleton so the new asset and skin apply; promotion
            // level 4, for example, uses "skin4".
            if (item.type == oldHero.type)
            {
                HeroAnim.skeletonDataAsset = item.UiHeroMainSkAnimation;
                Debug.Log(item.type.ToString().ToLower());

                HeroAnim.initialSkinName = "skin" + newhero.levelPromote;
                HeroAnim.Initialize(true);
                HeroAnim.Skeleton.SetSkin("skin" + newhero.levelPromote);
                HeroAnim.AnimationState.SetAnimation(0, "idle", true);
            }
        }
        HeroZone.SetActive(true);
        // Alpha 0 is the starting point of the fade-in in ShowEffect.
        HeroAnim.color = new Color(HeroAnim.color.r, HeroAnim.color.g, HeroAnim.color.b, 0);
        UpgradeEffect.SetActive(false);
        ApearEffect.SetActive(true);
        StartCoroutine(ShowEffect());
    }

    IEnumerator ShowEffect()
    {
        // Waits one frame before the fade begins.
        yield return null;
        // Alpha rises by 0.05 per frame, so the fade takes about 20 frames and its length depends
        // on frame rate.
        while (HeroAnim.color.a < 1)
        {
            HeroAnim.color = new Color(HeroAnim.color.r, HeroAnim.color.g, HeroAnim.color.b, HeroAnim.color.a + 0.05f);
            yield return null;
        }
        UpgradeEffect.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        // The slide and both scale tweens start together. The wait below covers their 0.5 seconds,
        // and the panel moves chain from the scale completions.
        HeroZone.transform.DOMoveX(-5.75f, 0.5f);
        OldInfo.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.5f).OnComplete(() =>
        {
            OldInfo.transform.DOLocalMoveX(7f, 0.5f);
        });
        NewInfo.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.5f).OnComplete(() =>
        {
            NewInfo.transform.DOLocalMoveX(656f, 0.5f).OnComplete(() =>
            {
                ImgNext.SetActive(true);
                BtnOk.SetActive(true);
            });
        });
        yield return new WaitForSeconds(0.5f);
        LightEffect.SetActive(true);
        Light1.color = new Color(Light1.color.r, Light1.color.g, Light1.color.b, 0);
        Light2.color = new Color(Light2.color.r, Light2.color.g, Light2.color.b, 0);
        Light3.color = new Color(Light3.color.r, Light3.color.g, Light3.color.b, 0);
        // All three lights fade together by 0.05 per frame, and Light1's alpha decides when the
        // loop ends.
        while (Light1.color.a < 1)
        {
            Light1.color = new Color(Light1.color.r, Light1.color.g, Light1.color.b, Light1.color.a + 0.05f);
            Light2.color = new Color(Light2.color.r, Light2.color.g, Light2.color.b, Light2.color.a + 0.05f);
            Light3.color = new Color(Light3.color.r, Light3.color.g, Light3.color.b, Light3.color.a + 0.05f);
            yield return null;
        }
    }
}
