/*
 * Player tests drive Cyrus through Example commands (mouse positions in screen pixels, action
 * names and button clicks) and Host.Wait, then read his transform, animator state, UI objects and
 * global settings such as Time.timeScale, Cursor and Application.targetFrameRate. Descending goes
 * through the staircase room and waits for the loading to finish, so depth-dependent checks such
 * as the health potion first make the descents they need. Pausing, death and loading are checked
 * by what they block as much as by what they show. Each test starts from seed 1 through Play.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTest
{
    [Fact]
    public void CyrusMovesFacesTheMouseAndStepsTheCamera()
    {
        Play.Dungeon();
        Transform cyrus = Play.Cyrus.transform;
        Example.Do("mouse 1900 540");
        // The facing follows the cursor: x 1900 gives scale 1 and x 10 gives -1.
        Assert.Equal(1f, cyrus.localScale.x);
        Example.Do("mouse 10 540");
        Assert.Equal(-1f, cyrus.localScale.x);
        Example.Do("Move 1 0");
        Host.Wait(0.9f);
        // About 2 units in 0.9 seconds, allowing 0.2 either way.
        Assert.InRange(cyrus.position.x, 1.8f, 2.2f);
        Assert.True(Play.Get<Animator>("Cyrus").GetCurrentAnimatorStateInfo(0).IsName("CyrusWalkingV2"));
        Example.Do("DisableMouse");
        // With the mouse disabled, Cyrus must face right, his direction of movement, though the
        // cursor was last on the left.
        Assert.Equal(1f, cyrus.localScale.x);
        Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));
        Host.Wait(2f);
        // After 2 more seconds of walking right, the camera has stepped one room to the right, to
        // x 23.
        Assert.Equal(23f, Camera.main.transform.position.x);
        Example.Do("Move 0 0");
        Assert.True(Play.Get<Animator>("Cyrus").GetCurrentAnimatorStateInfo(0).IsName("CyrusIdleV2"));
        // Each FPSToggle moves to the next rate, 60, then 30, then -1, which is Unity's value for
        // the platform default.
        foreach (int rate in new[] { 60, 30, -1 })
        {
            Example.Do("FPSToggle");
            Assert.Equal(rate, Application.targetFrameRate);
        }
    }

    [Fact]
    public void DodgeBurstsThenWaitsForItsCooldown()
    {
        Play.Dungeon();
        Transform cyrus = Play.Cyrus.transform;
        Example.Do("mouse 1900 540");
        float start = cyrus.position.x;
        Example.Do("Dodge");
        Host.Wait(0.3f);
        // One dodge must carry Cyrus more than 1 unit in 0.3 seconds.
        Assert.True(cyrus.position.x - start > 1f);
        Example.Do("Dodge");
        Host.Wait(0.6f);
        // Sampled after the second dodge has had 0.6 seconds to settle; Cyrus must then stand
        // still to 2 decimals.
        float rest = cyrus.position.x;
        Host.Wait(0.3f);
        Assert.Equal(rest, cyrus.position.x, 2);
        Example.Do("Dodge");
        Host.Wait(0.3f);
        // 1.2 seconds after the first dodge, a new dodge must move him more than 1 unit again.
        Assert.True(cyrus.position.x - rest > 1f);
    }

    [Fact]
    public void PotionFoundFromDepthThreeHealsAndIsGone()
    {
        Play.Dungeon();
        // Two descents reach depth 3, where the health pedestal must exist.
        Play.Descend();
        Play.Descend();
        Play.WalkInto("HealthPedestal(Clone)");
        PlayerHealth health = Play.Get<PlayerHealth>("Cyrus");
        health.health = 60f;
        Example.Do("Interact");
        // 60 + 25 = 85, so one potion heals 25 and is then removed.
        Assert.Equal(85f, health.health);
        Assert.Null(GameObject.Find("HealthPotion"));
    }

    [Fact]
    public void PotionNeverHealsAboveAHundred()
    {
        RoomManager manager = Play.Dungeon();
        // Spawned under Cyrus so Interact can reach it without walking; the wait gives it frames
        // first.
        Object.Instantiate(manager.healthPedestal, Play.Cyrus.transform.position, Quaternion.identity);
        PlayerHealth health = Play.Get<PlayerHealth>("Cyrus");
        health.health = 90f;
        Host.Wait(0.1f);
        Example.Do("Interact");
        // 90 + 25 would be 115, so the heal must stop at 100.
        Assert.Equal(100f, health.health);
    }

    [Fact]
    public void StaircaseBuildsTheNextDepthBehindTheLoadingScreen()
    {
        RoomManager manager = Play.Dungeon();
        MaterialHolder holder = Play.Get<MaterialHolder>("RoomManager");
        Play.WalkInto("StaircaseRoom(Clone)");
        Example.Do("Interact");
        // Just after Interact the loading screen is only partly opaque, alpha between 0.05 and
        // 0.2.
        Assert.InRange(Play.Get<Image>("LoadingScreen").color.a, 0.05f, 0.2f);
        Assert.True(Play.Until(() => GameObject.Find("Compiling") != null));
        TextMeshProUGUI compiling = Play.Get<TextMeshProUGUI>("Compiling");
        string dots = compiling.text;
        Example.Do("Move 1 0");
        Host.Wait(0.8f);
        // The Compiling text must change its dots while the level loads.
        Assert.NotEqual(dots, compiling.text);
        Assert.StartsWith("Compiling Level.", compiling.text);
        // One descent raises depth from 1 to 2 and complexity from 5 to 6.
        Assert.Equal((2, 6), (holder.currentDepth, manager.dungeonComplexity));
        Assert.True(Play.Until(() => !manager.loadPlayer));
        // Although Move is held right during loading, Cyrus must stand at x -3 when loading ends.
        Assert.Equal(-3f, Play.Cyrus.transform.position.x);
        Example.Do("Move 0 0");
        Play.Ready();
        Assert.Null(GameObject.Find("Compiling"));
        // The new depth has nothing placed in cell (0, 0).
        Assert.DoesNotContain(Play.All<NonSpawnerCollider>(), n => Play.Cell(n) == (0, 0));
        Assert.NotNull(GameObject.Find("RedTorch"));
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(2, 0)]
    [InlineData(13, 1)]
    [InlineData(14, 0)]
    [InlineData(17, 1)]
    public void ComplexityGrowsEveryThirdDepthThenEveryFourth(int depth, int growth)
    {
        RoomManager manager = Play.Dungeon();
        MaterialHolder holder = Play.Get<MaterialHolder>("RoomManager");
        holder.currentDepth = depth;
        // From a fresh dungeon of complexity 5, one load from depth d is expected to add a room
        // from depths 1, 13 and 17 and none from 2 and 14; depth must then read d + 1.
        Play.Get<SingletonManager>("RoomManager").LoadNewDungeon();
        Host.Wait(1.1f);
        Assert.Equal((depth + 1, 5 + growth), (holder.currentDepth, manager.dungeonComplexity));
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Play.Dungeon();
        Example.Do("Escape");
        GameObject menu = GameObject.Find("PauseMenu");
        Assert.NotNull(menu);
        Assert.Equal(0f, Time.timeScale);
        // The pause menu's MainMenu button must be the EventSystem's selected object.
        Assert.Same(menu.transform.Find("MainMenu").gameObject, EventSystem.current.currentSelectedGameObject);
        Vector3 still = Play.Cyrus.transform.position;
        Example.Do("Move 1 0");
        // While paused, a Move command must not shift Cyrus.
        Assert.Equal(still, Play.Cyrus.transform.position);
        Example.Do("Escape");
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EscapeIsIgnoredWhileLoadingOrDead()
    {
        Play.Start(1);
        Example.Do("click Start");
        // One second after Start is clicked the game is still loading, and Escape must open no
        // menu; the same holds once Cyrus's health is 0.
        Host.Wait(1f);
        Example.Do("Escape");
        Assert.Null(GameObject.Find("PauseMenu"));
        Play.Ready();
        Play.Get<PlayerHealth>("Cyrus").health = 0f;
        Host.Wait(0.1f);
        Example.Do("Escape");
        Assert.Null(GameObject.Find("PauseMenu"));
    }

    [Fact]
    public void DeathStopsTimeZoomsToCyrusAndShowsTheDeathScreen()
    {
        Play.Dungeon();
        Play.Walk(new Vector3(2f, 1f));
        Play.Get<PlayerHealth>("Cyrus").health = 0f;
        Host.Wait(0.1f);
        Assert.Equal(0f, Time.timeScale);
        Host.Wait(1.5f);
        Camera camera = Camera.main;
        // Even with timeScale at 0, the camera must have zoomed to size 3.5 centred on (2, 1),
        // where Walk put Cyrus.
        Assert.Equal((3.5f, 2f, 1f), (camera.orthographicSize, camera.transform.position.x, camera.transform.position.y));
        GameObject deathScreen = GameObject.Find("DeathScreen");
        // The death screen's MainMenu button must be the selected object.
        Assert.Same(deathScreen.transform.Find("MainMenu").gameObject, EventSystem.current.currentSelectedGameObject);
    }

    [Fact]
    public void MainMenuButtonEndsTheRunAndStartBeginsAFreshOne()
    {
        Play.Dungeon();
        Play.Descend();
        // Set to 2 so the fresh run can be shown to start the count from 0 again.
        RoomManager.enemiesKilled = 2;
        Example.Do("Escape");
        Example.Do("click MainMenu");
        // Scene 0 is the one whose Start button Play.Enter clicks next.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Cyrus"));
        Assert.Null(GameObject.Find("GameCamera"));
        Assert.Null(GameObject.Find("RoomManager"));
        Play.Enter();
        // Depth back at 1 and a single Cyrus show that nothing from the old run was kept.
        Assert.Equal((1, 0), (Play.Get<MaterialHolder>("RoomManager").currentDepth, RoomManager.enemiesKilled));
        Assert.Single(Play.All<PlayerMovement>());
    }
}
