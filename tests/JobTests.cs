/*
 * Drives the game end to end with Host clicks, keys, drags, scrolls and waits. It then checks the
 * scene name, component state, playing clips, log output and saved JSON. Most tests begin with
 * Start or TakeQuest from GameTest, and Host.Wait lets game time pass so tweens and timed UI
 * settle before the asserts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

// One test a job (start, menu, quests, camera, help, saves, achievements, sound, scenery, cheats, demo, FPS), played through the host as a player would.
public class JobTests : GameTest
{
    [Fact]
    public void StartLoadsTheAchievementsAndOpensTheMenu()
    {
        Start();
        Assert.Equal("menu", Engine.sceneName);
        // Start alone must already have loaded the full list of three achievements, before any
        // scene is played.
        Assert.Equal(3, AchievementManager.GetAchievements().Count);
    }

    [Fact]
    public void MenuUnlocksAnimalsUpToTheCurrentLevelAndGrowsTheNewOneOnce()
    {
        Start();
        // At level 0 only the first animal's collider is on, so Owl cannot be clicked.
        Assert.True(Get<Collider2D>("Fox").enabled);
        Assert.False(Get<Collider2D>("Owl").enabled);
        Assert.Contains("Unlock", Playing());
        // The newly unlocked animal starts shrunk and reaches scale 1 within 1.1 seconds of game
        // time.
        Assert.True(Engine.Find("Fox").transform.localScale.x < 1);
        Host.Wait(1.1f);
        Assert.Equal(1, Engine.Find("Fox").transform.localScale.x);
        // Clicking a locked animal leaves the menu in place.
        Host.Click("Owl");
        Assert.Equal("menu", Engine.sceneName);
        // Starting again must neither replay Unlock nor shrink Fox, so the grow effect happens
        // only once.
        Start();
        Assert.DoesNotContain("Unlock", Playing());
        Assert.Equal(1, Engine.Find("Fox").transform.localScale.x);
    }

    [Fact]
    public void ClickingAnUnlockedAnimalStartsItsLevel()
    {
        Start();
        Host.Click("Fox");
        Assert.Equal("forest", Engine.sceneName);
        Assert.Equal("Fox", SaveManager.data.currentAnimal.name);
        Assert.Contains("OpenScene", Playing());
        Assert.Contains("ForestAtmosphere", Playing());
        // The stub snapshot records the last one transitioned to, so this shows the level switched
        // to the forest mix.
        Assert.Equal("ForestSnapshot", AudioMixerSnapshot.inForce.name);
        // The analytics stub writes the event name and its key=value pairs through Debug.Log,
        // which lands in the captured log.
        Assert.Contains("Analytics: LevelStarted level=0", log.ToString());
    }

    [Fact]
    public void SceneButtonLoadsItsScene()
    {
        Start();
        Host.Click("Jungle Scene");
        Assert.Equal("jungle", Engine.sceneName);
        // Close inside a scene returns to the menu, whereas Close on the menu quits (see
        // CloseButtonAndEscapeQuit).
        Host.Click("Close");
        Assert.Equal("menu", Engine.sceneName);
    }

    [Fact]
    public void AboutShowsTheVersionAndGoesBack()
    {
        Start();
        Host.Click("About");
        Assert.Equal("v1.0.0", Get<Text>("Version").text);
        Host.Click("Close");
        Assert.Equal("menu", Engine.sceneName);
        Host.Click("About");
        // Escape works like Close here.
        Host.Key("Escape");
        Assert.Equal("menu", Engine.sceneName);
    }

    [Fact]
    public void ResetDeletesTheProgress()
    {
        TakeQuest();
        // Escape from the level goes back to the menu, where the Reset button is.
        Host.Key("Escape");
        Host.Click("Reset");
        Host.Click("ResetProgress");
        Assert.Equal("menu", Engine.sceneName);
        Assert.Null(SaveManager.data.currentAnimal);
        Assert.DoesNotContain("Fox", SavedJson);
        // Raising the level by hand and calling ResetProgress directly shows that the reset also
        // sets the level back to 0 and locks Owl again.
        SaveManager.data.currentLevel = 1;
        MenuController.instance.ResetProgress();
        // The reset gets one second of game time before its result is read.
        Host.Wait(1);
        Assert.Equal(0, SaveManager.data.currentLevel);
        Assert.True(Get<Collider2D>("Fox").enabled && !Get<Collider2D>("Owl").enabled);
    }

    [Fact]
    public void CloseButtonAndEscapeQuit()
    {
        Start();
        Host.Click("Close");
        Assert.True(Host.quit);
        Start();
        Host.Key("Escape");
        Assert.True(Host.quit);
    }

    [Fact]
    public void TakingTheQuestShowsItsLabelAndCounter()
    {
        TakeQuest();
        // The question mark marks a quest not yet taken (it appears for Owl in RuleTests) and must
        // be gone once this quest is taken.
        Assert.Null(Engine.Find("QuestionMark(Clone)"));
        Assert.True(Get<Collider2D>("Fox Label").enabled);
        // Three of the animal's six objects are in play, hence 0/3.
        Assert.Equal("0/3", Get<Text>("Counter Label").text);
        Assert.Contains("QuestActivated", Playing());
        Assert.Contains("questAssigned", Get<Animator>("Fox").played);
        // Taking the quest is saved at once, under _questsStarted.
        Assert.Contains("\"_questsStarted\":[\"Fox\"]", SavedJson);
    }

    [Fact]
    public void FindingAnObjectCountsAndSavesIt()
    {
        Start();
        Host.Click("Fox");
        HiddenObject hidden = Hidden()[0];
        // Before the quest is taken, a click on an object does not count, so its collider stays
        // on.
        Host.Click(hidden.name);
        Assert.True(hidden.GetComponent<Collider2D>().enabled);
        Host.Click("Fox");
        // Even with a second QuestController in the scene, the one click must count only once and
        // the counter must read 1/3.
        new GameObject("Second QuestController").AddComponent<QuestController>();
        Host.Click(hidden.name);
        Assert.Equal("1/3", Get<Text>("Counter Label").text);
        // The find is written to the save at once as FOUND for the object's type and index.
        Assert.Equal(HiddenObjectState.FOUND, JsonUtility.FromJson<PlayerData>(SavedJson).GetHiddenObjectFoundState(hidden.type, hidden.index));
        // A found object first scales up and, two seconds later, is deactivated.
        Assert.True(hidden.transform.localScale.x > 1);
        Host.Wait(2);
        Assert.False(hidden.gameObject.activeSelf);
    }

    [Fact]
    public void FinishingTheQuestCompletesTheAnimal()
    {
        TakeQuest();
        FindAll();
        Assert.NotNull(Engine.Find("Fox OK"));
        // Clicking the label after all objects are found completes the animal and raises the level
        // from 0 to 1.
        Host.Click("Fox Label");
        Assert.Equal("Fox", SaveManager.data.completedAnimals.Single().name);
        Assert.Equal(1, SaveManager.data.currentLevel);
        Assert.Contains("questCompleted", Get<Animator>("Fox").played);
        Assert.NotNull(Engine.Find("Completed"));
        // While the Completed panel is up, Close is gone and Completed is the way back to the
        // menu.
        Assert.Null(Engine.Find("Close"));
    }

    [Fact]
    public void CameraMovesBetweenNeighbouringPositions()
    {
        TakeQuest();
        Host.Click("Right");
        Host.Wait(1.5f);
        // One step right from the centre at x=0 lands at 19.2 once the 1.5 second move ends.
        Assert.Equal(19.2f, Camera.main.transform.position.x, 2);
        Assert.NotNull(Engine.Find("Left"));
        // Right is gone at 19.2, so this is the last position on that side, and Left leads back.
        Assert.Null(Engine.Find("Right"));
        Host.Key("A");
        Host.Wait(1.5f);
        Assert.Equal(0, Camera.main.transform.position.x, 2);
        // Dragging 400 pixels to the left moves the view one position to the right, as if the
        // scene were pulled along.
        Host.Drag(-400, 0);
        Host.Wait(1.5f);
        Assert.Equal(19.2f, Camera.main.transform.position.x, 2);
        // Scrolling by -40 moves the view back one position to the left.
        Host.Scroll(-40, 0);
        Host.Wait(1.5f);
        Assert.Equal(0, Camera.main.transform.position.x, 2);
    }

    [Fact]
    public void DoubleClickZoomsAndDragPansWithinTheView()
    {
        TakeQuest();
        // Two clicks on the centre position zoom in, halving orthographicSize from 5.4 to 2.7, and
        // hide the position arrows.
        Host.Click("Position Center", 2);
        Assert.Equal(2.7f, Camera.main.orthographicSize, 2);
        Assert.Null(Engine.Find("Right"));
        // While zoomed, a drag pans instead of switching positions: 200 pixels to the right move
        // the camera 1 unit to the left.
        Host.Drag(200, 0);
        Assert.Equal(-1, Camera.main.transform.position.x, 2);
        Host.Key("D", 1.5f);
        // Holding D for 1.5 seconds pans by keyboardDragSpeed times 1.5, starting from -1.
        Assert.Equal(-1 + 1.5f * Get<UIController>("UIController").keyboardDragSpeed, Camera.main.transform.position.x, 1);
        Host.Drag(-2000, 0);
        // A large drag stops at x=4.8, and holding D cannot push the view past that edge.
        Assert.Equal(4.8f, Camera.main.transform.position.x, 2);
        Host.Key("D", 1);
        Assert.Equal(4.8f, Camera.main.transform.position.x, 2);
        // A second double-click zooms out, recentres on the position at x=0 and brings the arrows
        // back.
        Host.Click("Position Center", 2);
        Assert.Equal(5.4f, Camera.main.orthographicSize, 2);
        Assert.Equal(0, Camera.main.transform.position.x, 2);
        Assert.NotNull(Engine.Find("Right"));
    }

    [Fact]
    public void SolvedHelpPointsTheMarkerAtAHiddenObject()
    {
        TakeQuest();
        Host.Click("Right");
        // Help is still off after 43 seconds and on 1.5 seconds later, so its timer ends between
        // 43 and 44.5 seconds of play.
        Host.Wait(43);
        Assert.False(Get<Button>("Help").interactable);
        Host.Wait(1.5f);
        Host.Click("Help");
        Assert.Equal("help", Engine.sceneName);
        Assert.False(Get<ShiftPuzzle>("ShiftPuzzle").completed);
        Puzzle.Solve();
        Assert.True(SaveManager.data.helpSystem.helpReadyToUnlock);
        Host.Click("Completed");
        Assert.Equal("forest", Engine.sceneName);
        // After the puzzle, the level returns to the camera position the player left.
        Assert.Equal(19.2f, Camera.main.transform.position.x, 2);
        Host.Wait(1.5f);
        // The help marker must lie within 0.1 units of one of the objects still to be found.
        Assert.Contains(Hidden(), h => Vector2.Distance(h.transform.position, Engine.Find("HelpMarker").transform.position) < 0.1f);
        Host.Wait(45);
        // Opening help again and closing it without solving returns to the level, and the button
        // stays usable.
        Host.Click("Help");
        Host.Click("Close");
        Assert.Equal("forest", Engine.sceneName);
        Assert.True(Get<Button>("Help").interactable);
    }

    [Fact]
    public void BackToMenuReportsTheAchievementOfACompletedQuest()
    {
        TakeQuest();
        Host.Key("Escape");
        Assert.Equal("menu", Engine.sceneName);
        Assert.Contains("BackToMenuUncompleted", Playing());
        // The quest is already taken, so one click on Fox reopens it and the objects can be found
        // straight away.
        Host.Click("Fox");
        FindAll();
        Host.Click("Fox Label");
        Host.Click("Completed");
        Assert.Equal("menu", Engine.sceneName);
        Assert.Contains("BackToMenuCompleted", Playing());
        // The achievement with ID FOX is reported on the way from the completed level back to the
        // menu.
        Assert.True(AchievementManager.GetUnlockedAchievement("FOX"));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        TakeQuest();
        HiddenObject found = Hidden()[0];
        // The names of the other objects in play are kept so they can be compared after the
        // restart.
        string[] left = Hidden().Skip(1).Select(h => h.name).ToArray();
        Host.Click(found.name);
        // Start reloads from the same save folder, and one click on Fox reopens the level with the
        // quest already taken.
        Start();
        Host.Click("Fox");
        Assert.Equal("1/3", Get<Text>("Counter Label").text);
        Assert.True(Get<Collider2D>("Fox Label").enabled);
        // The same objects, minus the found one, are still clickable and in the same order.
        Assert.Equal(left, Hidden().Select(h => h.name).ToArray());
    }

    [Fact]
    public void AchievementsAreReportedOnceAndListed()
    {
        Start();
        AchievementManager.ReportAchievement("FOX");
        AchievementManager.ReportAchievement("FOX");
        // An ID with no achievement is ignored, not saved.
        AchievementManager.ReportAchievement("NONE");
        Assert.True(AchievementManager.GetUnlockedAchievement("FOX"));
        Assert.False(AchievementManager.GetUnlockedAchievement("MONKEY"));
        // FOX is listed once although it was reported twice.
        Assert.Equal(new[] { "FOX" }, SaveManager.GetAchievements());
        new GameObject("Example").AddComponent<AchievementExample>().achievementID = "MONKEY";
        // One frame lets the new AchievementExample run and report MONKEY.
        Host.Frames(1);
        Assert.Equal(new[] { "FOX", "MONKEY" }, AchievementManager.GetUnlockedAchievements().Select(a => a.ID));
        // Achievements are saved in the order they were reported.
        Assert.Contains("\"achievements\":[\"FOX\",\"MONKEY\"]", SavedJson);
    }

    [Fact]
    public void AtmospheresCrossFadeAndLeftoverSoundsGo()
    {
        Start();
        Host.Wait(0.5f);
        Host.Click("Fox");
        float menuTime = SaveManager.data.menuAtmoTime;
        Assert.True(menuTime > 0);
        Host.Wait(3);
        // After three seconds the cross-fade has ended, and the forest atmosphere is the only
        // atmosphere still playing.
        Assert.Equal("ForestAtmosphere", Playing().Split(',').Single(c => c.EndsWith("Atmosphere")));
        Host.Click("Fox");
        Assert.NotNull(Engine.Find("audio - Found 1"));
        // The key is pressed on Input directly, and frames are stepped one at a time, at most 300,
        // until the menu scene is current.
        Input.PressKey(KeyCode.Escape);
        for (int i = 0; i < 300 && Engine.sceneName != "menu"; i++) Host.Frames(1);
        Assert.Equal("menu", Engine.sceneName);
        // The times are compared modulo 1, so a wrap still passes: with menuTime 0.98 and a
        // current time of 0.01, (0.01 - 0.98 + 1) % 1 = 0.03, inside the 0.05 window.
        Assert.InRange((AudioAtmosphere.GetCurrentTime() - menuTime + 1) % 1, 0, 0.05f);
        Host.Wait(1.5f);
        // A sound object left over from the level is removed within 1.5 seconds of reaching the
        // menu.
        Assert.Null(Engine.Find("audio - Found 1"));
    }

    [Fact]
    public void SceneryMovesAndFlowersOpenOneByOne()
    {
        Start();
        float leaf = Engine.Find("Leaf 0").transform.localRotation.eulerAngles.z;
        Host.Wait(0.5f);
        Assert.NotEqual(leaf, Engine.Find("Leaf 0").transform.localRotation.eulerAngles.z);
        Host.Click("Fox");
        Host.Click("Fox");
        // Later flowers are drawn above earlier ones.
        Assert.True(Get<Renderer>("Fox Flower 0").sortingOrder < Get<Renderer>("Fox Flower 1").sortingOrder);
        Assert.Equal(0, Engine.Find("Fox Dot 0").transform.localScale.x);
        FindAll();
        Host.Click("Fox Label");
        Assert.NotEmpty(Get<Animator>("Fox Flower 0").played);
        // Flowers open in turn: right after completion the first has played and the third has not.
        Assert.Empty(Get<Animator>("Fox Flower 2").played);
        Host.Wait(1.5f);
        // After 1.5 seconds the third flower has played questCompleted exactly once.
        Assert.Equal("questCompleted", Get<Animator>("Fox Flower 2").played.Single());
        Assert.True(Engine.Find("Fox Dot 0").transform.localScale.x > 0.5f);
    }

    [Fact]
    public void CheatButtonFindsTheCurrentAnimalsObjects()
    {
        Host.cheats = true;
        TakeQuest();
        // With cheats on, the Cheat button finds all three objects in play at once, so the OK mark
        // appears.
        Host.Click("Cheat");
        Assert.Equal("3/3", Get<Text>("Counter Label").text);
        Assert.NotNull(Engine.Find("Fox OK"));
    }

    [Fact]
    public void WebDemoKeepsAllObjectsSavesNoFindAndShowsThePromo()
    {
        Host.webGlDemo = true;
        TakeQuest();
        // In the demo all six objects are in play, not three.
        Assert.Equal(6, Hidden().Length);
        Assert.Null(Engine.Find("Close"));
        HiddenObject hidden = Hidden()[0];
        Host.Click(hidden.name);
        Assert.Equal("1/6", Get<Text>("Counter Label").text);
        // The find counts on screen, but no state is written for it, so the saved state stays
        // NONE.
        Assert.Equal(HiddenObjectState.NONE, JsonUtility.FromJson<PlayerData>(SavedJson).GetHiddenObjectFoundState(hidden.type, hidden.index));
        FindAll();
        Host.Click("Fox Label");
        Assert.NotNull(Engine.Find("PromoPanel"));
        Assert.Null(Engine.Find("Completed"));
    }

    [Fact]
    public void FpsDisplayShowsWhenSet()
    {
        TakeQuest();
        Assert.Null(Engine.Find("FPSDisplay"));
        Host.showFps = true;
        // The flag is set before a fresh start, and this time the display is shown.
        TakeQuest();
        Assert.Equal("60 fps", Get<Text>("FPSDisplay").text);
    }
}
