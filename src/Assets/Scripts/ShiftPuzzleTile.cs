/*
 * Cell indices for one tile: the solved cell, the committed cell, and the target cell during a
 * move.
 */
using UnityEngine;

public class ShiftPuzzleTile : MonoBehaviour
{
    public int finalPosition;
    public int position;
    public int newPosition;
}
