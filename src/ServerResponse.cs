/*
 * Data shapes for server replies. ServerResponseConfig holds the game configuration. Each asset
 * URL list is paired by name with a list of integer versions, and the single UI, game-config and
 * item URLs each have one integer version.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ServerResponse
{
}

/// <summary>
/// Marked Serializable so serializers that need the attribute, such as Unity's, can fill it from
/// data whose keys match the field names.
/// </summary>
[Serializable]
public class ServerResponseConfig
{
    public string os;
    public string version;
    public string languages;

    public List<string> assetsHeroLinks ;
    public List<string> assetsMapUrls ;
    public List<string> assetsEnemyUrls ;
    public List<string> assetsAstrologyUrls ;
    public List<string> assetsBossUrls ;
    public List<string> assetsSound ;

    public string  assetsUI ;
    
    
    public string assetsGameConfigUrls ;
    
    public string assetsItemUrl ;
    public List<int> assetsHeroLinksVersion ;
    public List<int> assetsMapUrlsVersion ;
    public List<int> assetsEnemyUrlsVersion ;
    public List<int> assetsAstrologyUrlsVersion ;
    public List<int> assetsBossUrlsVersion ;
    public List<int> assetsSoundUrlsVersion ;
    
    public int assetsUIVersion ;
    
    public int assetsGameConfigUrlsVersion ;
    
    
    public int assetsItemUrlVersion ;
    public string StoreLink ;

    /// <summary>
    /// A new instance has all twelve lists empty rather than null.
    /// </summary>
    public ServerResponseConfig()
    {
        assetsHeroLinks = new List<string>();
        assetsMapUrls = new List<string>();
        assetsEnemyUrls = new List<string>();
        assetsAstrologyUrls = new List<string>();
        assetsBossUrls = new List<string>();
        assetsSound = new List<string>();

        assetsHeroLinksVersion = new List<int>();
        assetsMapUrlsVersion = new List<int>();
        assetsEnemyUrlsVersion = new List<int>();
        assetsAstrologyUrlsVersion = new List<int>();
        assetsBossUrlsVersion = new List<int>();
        assetsSoundUrlsVersion = new List<int>();
    }
}
