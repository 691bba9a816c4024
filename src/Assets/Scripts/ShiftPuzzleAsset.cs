/*
 * Ordered tile sprites for ShiftPuzzle.Init; the sprite after the last tile becomes the completion
 * image.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class ShiftPuzzleAsset : ScriptableObject
{
    public List<Sprite> sprites;
}
