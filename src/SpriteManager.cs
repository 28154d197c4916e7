/*
 * Indexes the inspector's sprite list by sprite name and answers lookups, either a single sprite
 * by exact name or every sprite whose name contains a type followed by an underscore.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SpriteManager : MonoBehaviour
{
    public List<Sprite> spriteList;
    public Dictionary<string, Sprite> sprites;

    private void Awake()
    {
        sprites = new Dictionary<string, Sprite>();
        foreach(Sprite sprite in spriteList)
        {
            // Dictionary.Add throws on a repeated key, so every sprite in spriteList needs a
            // distinct name.
            sprites.Add(sprite.name, sprite);
        }
    }

    public static Sprite[] GetSprites(string type)
    {
        SpriteManager sm = GameObject.Find("SpriteManager").GetComponent<SpriteManager>();

        // Matching is by substring, not prefix, so type "tree" matches "tree_1" and also
        // "pinetree_2".
        List<string> spriteNames = sm.sprites.Keys.ToList().FindAll(k => k.Contains(type + "_"));
        List<Sprite> sprites = new List<Sprite>();
        foreach(string s in spriteNames)
        {
            Sprite foundS;
            sm.sprites.TryGetValue(s, out foundS);
            if (foundS != null)
                sprites.Add(foundS);
            else
                Debug.LogError("Error finding sprite: " + s);
        }

        return sprites.ToArray();
    }

    public static Sprite GetSprite(string name)
    {
        SpriteManager sm = GameObject.Find("SpriteManager").GetComponent<SpriteManager>();
        
        Sprite sprite;
        // An unknown name logs a warning and returns null, so callers must handle a missing sprite
        // themselves.
        if(!sm.sprites.TryGetValue(name, out sprite))
        {
            Debug.LogWarning("ERROR GETTING SPRITE: " + name);
        }

        return sprite;
    }
}
