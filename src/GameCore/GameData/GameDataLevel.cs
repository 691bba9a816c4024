/*
 * One level entry identified by the animal it unlocks; its position in GameData.levels is its
 * level index.
 */
using UnityEngine;

[System.Serializable]
public class GameDataLevel
{
    public HiddenObjectType unlockedAnimal;
}
