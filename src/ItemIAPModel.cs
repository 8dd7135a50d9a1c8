/*
 * Describes an in-app purchase package parsed from JSON: its diamonds, gold, stamina, price and
 * package identifier, plus lists of equipment and item strings taken from the "Equipments" and
 * "Items" arrays. CompareTo sorts packages by price, cheapest first.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

public class ItemIAPModel : IComparable<ItemIAPModel>
{
    public string shortCode;
    public string name;
    public string description;
    public long diamond;
    public float price;
    public string package;
    public long Gold;
    public int Stamina;
    public List<string> listItems;
    public List<string> listEquipments;
    
    public ItemIAPModel()
    {

    }

    public ItemIAPModel(JSONNode node)
    {
        shortCode = node["shortCode"].Value;
        name = node["name"].Value;
        description = node["description"].Value;
        diamond = node["diamond"].AsLong;
        price = node["price"].AsFloat;
        package = node["package"].Value;

        Gold = node["Gold"].AsLong;
        Stamina = node["Stamina"].AsInt;
        listEquipments = new List<string>();
        JSONArray listEquiment = node["Equipments"].AsArray;
        for(int i = 0; i < listEquiment.Count; i++)
        {
            // Each array node is added through SimpleJSON's implicit conversion of a node to its
            // string value.
            listEquipments.Add(listEquiment[i]);
        }
        listItems = new List<string>();
        JSONArray listItem = node["Items"].AsArray;
        for (int i = 0; i < listItem.Count; i++)
        {
            listItems.Add(listItem[i]);
        }
    }

    /// <summary>
    /// Compares price as a float, so packages with equal prices compare as 0.
    /// </summary>
    public int CompareTo(ItemIAPModel other)
    {
        return price.CompareTo(other.price);
    }
}
