/*
 * Wraps a whole texture in a centre-pivoted sprite one world unit wide; a null texture gives null.
 */
using UnityEngine;

public class SpriteE  {

   public static Sprite CreateFromTexture (Texture2D texture) {
       if (texture == null) {
           return null;
       }
       return Sprite.Create (
           texture,
           new Rect (0, 0, texture.width, texture.height),
           new Vector2 (0.5f, 0.5f),
           texture.width
       );
   }
}
