// Stand-in for 2D Toolkit (tk2d): a sprite collection that finds a sprite by its name, and a sprite that shows one of
// a collection's sprites. Nothing is drawn.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData : UnityEngine.Object {
	public string[] spriteNames;
	public int GetSpriteIdByName(string name) => Array.IndexOf(spriteNames, name);
}

public class tk2dSprite : MonoBehaviour {
	public tk2dSpriteCollectionData Collection;
	public int spriteId = -1;
	public int SortingOrder;
	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
}
