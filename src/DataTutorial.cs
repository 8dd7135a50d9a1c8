/*
 * ScriptableObject holding loading-screen sprites and numbered lists of tutorial text; unlike the
 * other data assets, it has no asset menu attribute.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataTutorial : ScriptableObject
{
    
    public Sprite[] SpritesLoading;
    public List<string> TutorialText1;
    public List<string> TutorialText2;
    public List<string> TutorialText3;
    public List<string> TutorialText4;
    public List<string> TutorialText5;
    public List<string> TutorialText6;
    public List<string> TutorialText7;

    /// <summary>
    /// The numbering skips 8 and 9, continuing from 7 to 10.
    /// </summary>
    public List<string> TutorialText10;
    public List<string> TutorialText11;
    public List<string> TutorialText12;
    public List<string> TutorialText13;
    public List<string> TutorialText14;
    public List<string> TutorialText15;
    public List<string> TutorialText16;
}
