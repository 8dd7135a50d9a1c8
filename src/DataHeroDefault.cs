/*
 * ScriptableObject asset, creatable from the asset menu, holding the hero model list.
 */
using UnityEngine;

[CreateAssetMenu]
public class DataHeroDefault : ScriptableObject
{
    public HeroModelData[] HeroList;
	public string Testxemconst = " them va thay doi";
	public string Testxemabz2const = " them va thay doi sdadad ";
}
