using UnityEngine;
using SimpleJSON;

public static class RandomJSON
{
    /// <summary>
    /// A random element of an array node.
    /// </summary>
    public static JSONNode RandomNode(JSONNode node)
    {
        return node[Random.Range(0, node.Count)];
    }

    /// <summary>
    /// A random name from "Names" in Items/&lt;type&gt;.
    /// </summary>
    public static string RandomItem(string type)
    {
        TextAsset textAsset = Resources.Load("Items/" + type) as TextAsset;
        return RandomNode(JSON.Parse(textAsset.text)["Names"]).Value;
    }
}
