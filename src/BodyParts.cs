/*
 * Loads every sprite under the BodyParts resources folder on first access. Each one is rebuilt as
 * a new sprite with a centred pivot at 32 pixels per unit, and the results are kept in one shared
 * static array. Part then searches that cache by sprite name and returns null when no sprite
 * matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


// Class used for loading body parts used in the player model editor.
public static class BodyParts {
	private static Sprite[] _parts;

	public static Sprite[] Parts {
		get {
			if (BodyParts._parts == null)
			{
				BodyParts.getParts();
			}
			return BodyParts._parts;
		}
	}

    // Return body part by name
	public static Sprite Part(string filename)
	{
		if (BodyParts._parts == null)
		{
			BodyParts.getParts();
		}
		Sprite[] parts = BodyParts._parts;
		int i = 0;
		while (i < parts.Length)
		{
			Sprite t = parts[i];
			if (t.name == filename)
			{
				return t;
			}
			i++;
		}
		return null;
	}

    // Loads body parts as Sprites
	private static void getParts()
	{
		BodyParts._parts = Resources.LoadAll<Sprite>("BodyParts");
		List<Sprite> list = new List<Sprite>();
		Sprite[] parts = BodyParts._parts;
		int i = 0;
		while (i < parts.Length)
		{
			Sprite sprite = parts[i];
			Sprite item = Sprite.Create(sprite.texture, new Rect(0f, 0f, sprite.rect.width, sprite.rect.height), new Vector2(0.5f, 0.5f), 32f);
			item.name = sprite.name;
			list.Add(item);
			i++;
		}
		// Replaces the loaded array with the rebuilt copies, so callers only ever get the
		// re-created sprites.
		BodyParts._parts = list.ToArray();
	}
}
