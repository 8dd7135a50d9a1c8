/*
 * ScriptableObject holding per-hero UI resources and three skill icons each for Ashe, Garen and
 * Invoker, with a lookup that picks an icon by hero and slot.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UIResource : ScriptableObject
{
    
    #region UI_RESOURCE

    /// <summary>
    /// Not read by GetIconSkill; skill icons come only from the named fields below.
    /// </summary>
    public List<UiHeroResource> ListUiHeroResources;

    //Ashe
    public Sprite IconAsheSkill1;
    public Sprite IconAsheSkill2;
    public Sprite IconAsheSkill3;

    //Garen
    public Sprite IconGarenSkill1;
    public Sprite IconGarenSkill2;
    public Sprite IconGarenSkill3;


    //Invoker
    public Sprite IconInvokerSkill1;
    public Sprite IconInvokerSkill2;
    public Sprite IconInvokerSkill3;

    #endregion

    #region FUNCTION

    /// <summary>
    /// Slots are 1-based: for example, (Garen, 2) returns IconGarenSkill2. A slot outside 1 to 3
    /// falls through to break, and any other hero type matches no case, so both return null.
    /// </summary>
    public Sprite GetIconSkill(HERO_TYPE type,int slot)
    {
        switch (type)
        {
            case HERO_TYPE.Ashe:
                if (slot == 1)
                {
                    return IconAsheSkill1;
                }
                else if (slot == 2)
                {
                    return IconAsheSkill2;
                }
                else if (slot == 3)
                {
                    return IconAsheSkill3;
                }
                break;
            case HERO_TYPE.Garen:
                if (slot == 1)
                {
                    return IconGarenSkill1;
                }
                else if (slot == 2)
                {
                    return IconGarenSkill2;
                }
                else if (slot == 3)
                {
                    return IconGarenSkill3;
                }
                break;
            case HERO_TYPE.Invoker:
                if (slot == 1)
                {
                    return IconInvokerSkill1;
                }
                else if (slot == 2)
                {
                    return IconInvokerSkill2;
                }
                else if (slot == 3)
                {
                    return IconInvokerSkill3;
                }
                break;
        }

        // Callers must handle null, since any unmatched hero or slot ends here.
        return null;
    }
    #endregion
}
