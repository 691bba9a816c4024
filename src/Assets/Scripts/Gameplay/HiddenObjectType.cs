/*
 * An asset per hidden-object type: its scene, achievement key, three icons and help puzzle.
 */
using UnityEngine;

[CreateAssetMenu]
public class HiddenObjectType : ScriptableObject {
	public GameScene gameScene;

    [AchievementKeyProperty]
    public string achievementID;

    public Sprite questLabelIcon;
    public Sprite menuIcon;
    public Sprite counterIcon;
    public ShiftPuzzleAsset helpAsset;
}
