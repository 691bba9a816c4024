/*
 * Checks finer rules, reaching into SaveManager, QuestController and ShiftPuzzle where clicks
 * alone would not set up the case. The cases are: half of an animal's objects are hidden, the last
 * level ends the game, found sounds never repeat back to back, and help-puzzle tiles move only in
 * line with the gap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : GameTest
{
    [Fact]
    public void NewQuestHidesHalfTheObjectsAndCompletedAnimalsShowAsDone()
    {
        TakeQuest();
        PlayerData saved = JsonUtility.FromJson<PlayerData>(SavedJson);
        // The animal has six objects, indexes 0 to 5; taking the quest activates three of them and
        // deactivates the rest.
        HiddenObjectState[] states = Enumerable.Range(0, 6).Select(i => saved.GetHiddenObjectFoundState(SaveManager.data.currentAnimal, i)).ToArray();
        Assert.Equal(3, states.Count(s => s == HiddenObjectState.DEACTIVATED));
        Assert.Equal(3, states.Count(s => s == HiddenObjectState.ACTIVATED));
        // Owl has no presence in the Fox level until Fox is done.
        Assert.Null(Engine.Find("Owl"));
        Assert.Empty(Hidden("Owl"));
        FindAll();
        Host.Click("Fox Label");
        Host.Click("Completed");
        // Back in the menu, Owl is now unlocked, and its level shows the question mark until its
        // quest is taken. The finished Fox can no longer be clicked and is forced into its
        // completed animation.
        Host.Click("Owl");
        Assert.NotNull(Engine.Find("QuestionMark(Clone)"));
        Assert.Equal(3, Hidden("Owl").Length);
        Assert.False(Get<Collider2D>("Fox").enabled);
        Assert.Contains("questCompletedForce", Get<Animator>("Fox").played);
        Host.Wait(1.5f);
        Assert.True(Engine.Find("Fox Dot 0").transform.localScale.x > 0.5f);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void LastLevelCompletesTheGameAndRewardsPlayWithoutHelp(bool helpUsed, bool rewarded)
    {
        Start();
        // Level 2 is set and saved so that Monkey's level is the last one.
        SaveManager.data.currentLevel = 2;
        SaveManager.data.helpSystem.helpUsed = helpUsed;
        SaveManager.Save();
        TakeQuest("Monkey");
        FindAll("Monkey");
        Host.Click("Monkey Label");
        Assert.True(SaveManager.data.gameCompleted);
        // Completing the last level leaves currentLevel at 2 instead of raising it.
        Assert.Equal(2, SaveManager.data.currentLevel);
        // UNDER_LEAVES is granted only when no help was used.
        Assert.Equal(rewarded, AchievementManager.GetUnlockedAchievement("UNDER_LEAVES"));
    }

    [Fact]
    public void FoundSoundsNeverRepeatImmediately()
    {
        TakeQuest();
        AudioSource[] sources = Object.FindObjectsOfType<AudioSource>().Where(a => a.name.StartsWith("audio - Found")).ToArray();
        AudioSource last = null;
        for (int i = 0; i < 60; i++)
        {
            // Stopping every source first makes the one now playing the pick of this call.
            foreach (AudioSource source in sources) source.Stop();
            QuestController.Instance.foundAudio.PlayRandom();
            AudioSource played = sources.Single(s => s.isPlaying);
            // Over 60 draws, no source is picked twice in a row.
            Assert.NotSame(last, played);
            last = played;
        }
    }

    [Fact]
    public void PuzzleMovesTheTilesInLineWithTheGapAndCompletesWhenSolved()
    {
        Start();
        SaveManager.data.helpSystem.activeQuest = Resources.Load<HiddenObjectType>("Fox");
        // The help scene is loaded straight through SceneManager, and the load takes effect after
        // one frame.
        UnityEngine.SceneManagement.SceneManager.LoadScene("help");
        Host.Frames(1);
        ShiftPuzzle puzzle = Get<ShiftPuzzle>("ShiftPuzzle");
        puzzle.Init(SaveManager.data.helpSystem.activeQuest.helpAsset);
        // Tile 0 is not in line with the gap, so the click moves nothing.
        Host.Click("Tile 0");
        Assert.Equal(0, Get<ShiftPuzzleTile>("Tile 0").position);
        Host.Click("Tile 6");
        // Tile 6 slides into the gap, leaving cell 6 empty.
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 7, 8 }, Object.FindObjectsOfType<ShiftPuzzleTile>().Select(t => t.position));
        Assert.False(puzzle.completed);
        // Sliding 6 back and then 7 along puts the tiles in order. That completes the puzzle,
        // marks help as ready to unlock and shows Completed.
        Host.Click("Tile 6");
        Host.Click("Tile 7");
        Assert.True(puzzle.completed);
        Assert.True(SaveManager.data.helpSystem.helpReadyToUnlock);
        Assert.NotNull(Engine.Find("Completed"));
    }
}
