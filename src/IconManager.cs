/*
 * After Init, holds the "Icon" sprites from SpriteManager keyed by full name; GetSprite adds the
 * "Icon_" prefix and returns null for names it does not know.
 */
using System.Collections.Generic;
using UnityEngine;

public static class IconManager
{
    static Dictionary<string, Sprite> icons;
    static Sprite[] sprites;
    public static void Init()
    {
        icons = new Dictionary<string, Sprite>();
        sprites = SpriteManager.GetSprites("Icon");
        foreach (Sprite sprite in sprites)
        {
            icons.Add(sprite.name, sprite);
        }
    }

    public static Sprite GetSprite(string name)
    {
        Sprite sprite;
        icons.TryGetValue("Icon_" + name, out sprite);
        return sprite;
    }
}
