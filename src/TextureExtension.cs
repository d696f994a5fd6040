using UnityEngine;

/// <summary>
/// Makes a sprite over a whole texture, pivot in the middle, named as the texture.
/// </summary>
public static class TextureExtension
{
    public static Sprite ToSprite(this Texture2D texture)
    {
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        sprite.name = texture.name;
        return sprite;
    }
}
