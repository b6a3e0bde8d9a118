/*
 * Dungeon tests read the generated layout back from the scene: each RoomData is keyed by its grid
 * cell, and the grid is walked breadth-first from (0, 0) through open sides, so paired doors and
 * reachability are checked together. dx and dy give the step for each direction in the order up,
 * right, down, left, so side d faces side (d + 2) % 4 of the neighbour. The same indexing builds
 * hand-made neighbours for the ghost-room tests, which place end rooms by door bitmask before
 * dropping a ghost among them. Other tests cover room contents and torches, the HUD, the camera's
 * letterboxing and what survives a descent.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DungeonTest
{
    static readonly int[] dx = { 0, 1, 0, -1 }, dy = { 1, 0, -1, 0 };

    [Fact]
    public void GenerationBuildsAConnectedDungeonWithMatchingDoors()
    {
        RoomManager manager = Play.Dungeon();
        // ToDictionary throws on two rooms in one cell, so this also checks that no cell is used
        // twice.
        Dictionary<(int, int), RoomData> cells = Play.All<RoomData>().ToDictionary(Play.Cell);
        Assert.Empty(Host.errors);
        // Art rooms are those with a RoomArtGenerator, and there must be at least
        // dungeonComplexity of them.
        Assert.True(cells.Values.Count(r => r.GetComponent<RoomArtGenerator>() != null) >= manager.dungeonComplexity);
        HashSet<(int, int)> reached = new HashSet<(int, int)> { (0, 0) };
        Queue<(int, int)> next = new Queue<(int, int)>(reached);
        while (next.Count > 0)
        {
            (int x, int y) = next.Dequeue();
            RoomData here = cells[(x, y)];
            // Only == 0 is tested, so negative cells work although C# gives -1 % 2 == -1: (1, 0)
            // must have no RoomArtGenerator while (1, 1) and (-1, -1) must have one.
            Assert.Equal((x + y) % 2 == 0, here.GetComponent<RoomArtGenerator>() != null);
            for (int d = 0; d < 4; d++)
            {
                if (here.openings[d])
                {
                    // Indexing throws if no room stands at the neighbouring cell, which also fails
                    // the test for a door leading nowhere.
                    Assert.True(cells[(x + dx[d], y + dy[d])].openings[(d + 2) % 4]);
                    if (reached.Add((x + dx[d], y + dy[d])))
                    {
                        next.Enqueue((x + dx[d], y + dy[d]));
                    }
                }
            }
        }
        // Equal counts mean no room is cut off from the start.
        Assert.Equal(cells.Count, reached.Count);
        Assert.Null(GameObject.Find("Door"));
    }

    [Fact]
    public void ArtPhaseFillsTheRoomsAndTorchesLightOnEntry()
    {
        Play.Dungeon();
        int rooms = Play.All<RoomArtGenerator>().Count;
        // Each art room holds exactly one placed item: two pedestals, one staircase and an enemy
        // spawner in every other room, hence rooms - 3 spawners.
        List<Component> placed = Play.All<NonSpawnerCollider>().Concat<Component>(Play.All<EnemySpawnerCollider>()).ToList();
        List<string> contents = placed.Select(c => c.name).ToList();
        Assert.Equal(rooms, placed.Select(Play.Cell).Distinct().Count());
        Assert.Equal(rooms, contents.Count);
        Assert.Equal(2, contents.Count(n => n == "Pedestal(Clone)"));
        Assert.Single(contents, "StaircaseRoom(Clone)");
        Assert.Equal(rooms - 3, contents.Count(n => n == "EnemySpawner(Clone)"));
        GameObject first = Play.All<NonSpawnerCollider>().Single(n => Play.Cell(n) == (0, 0)).gameObject;
        Assert.True(first.transform.Find("Blockades").gameObject.activeInHierarchy);
        // Before any room is entered only red torches exist; entering the staircase room must swap
        // its red torch for a green one under the same parent.
        Assert.NotNull(GameObject.Find("RedTorch"));
        Assert.Null(GameObject.Find("GreenTorch"));

        Play.WalkInto("StaircaseRoom(Clone)");
        Host.Wait(0.1f);
        GameObject green = GameObject.Find("GreenTorch");
        Assert.NotNull(green);
        Assert.Null(green.transform.parent.Find("RedTorch"));
    }

    [Fact]
    public void HudFollowsTheGame()
    {
        Play.Dungeon();
        PlayerHealth health = Play.Get<PlayerHealth>("Cyrus");
        health.health = 60f;
        RoomManager.enemiesKilled = 3;
        // A minute of play makes the timer read 1m and some seconds, while depth, health bar and
        // kill label must show the values set above.
        Host.Wait(60f);
        Assert.Equal("1", Play.Get<TextMeshProUGUI>("Depth").text);
        Assert.Equal(60f, Play.Get<Slider>("HealthBar").value);
        Assert.Equal("Enemies Killed: 3", Play.Get<TextMeshProUGUI>("EnemiesKilled").text);
        Assert.Matches("Time Played: 1m [0-9]+s", Play.Get<TextMeshProUGUI>("TimePlayed").text);
    }

    [Fact]
    public void CameraIsBoxedToSixteenByNineAndLivesOnAcrossDepths()
    {
        Play.Start(1);
        Screen.SetResolution(1000, 1000, false);
        Play.Enter();
        Camera camera = Camera.main;
        // At 1000x1000, a 16:9 view is 1000 by 562.5 pixels: height 0.5625 and y offset (1 -
        // 0.5625) / 2 = 0.21875.
        Assert.Equal((0f, 0.21875f, 1f, 0.5625f), (camera.rect.x, camera.rect.y, camera.rect.width, camera.rect.height));
        Screen.SetResolution(3200, 900, false);
        // Adjust is called directly after the resolution changes; at 3200x900 a 16:9 view needs
        // 1600 pixels of width, giving width 0.5 and x offset 0.25.
        camera.GetComponent<CameraAspectRatioFix>().Adjust();
        Assert.Equal((0.25f, 0f, 0.5f, 1f), (camera.rect.x, camera.rect.y, camera.rect.width, camera.rect.height));
        GameObject cyrus = Play.Cyrus, manager = GameObject.Find("RoomManager");
        // Single throws if a second camera, player or manager appeared after descending, and Same
        // checks that the originals were kept.
        Play.Descend();
        Assert.Same(camera, Play.All<Camera>().Single());
        Assert.Same(cyrus, Play.All<PlayerMovement>().Single().gameObject);
        Assert.Same(manager, Play.All<RoomManager>().Single().gameObject);
    }

    // Neighbours by direction (up, right, down, left): 1 a room with a door facing the ghost, 0 one without, -1 none.
    [Theory]
    [InlineData(100, 100, true, 1, 0, -1, 1)]
    [InlineData(100, 100, false, 1, 0, -1, 1)]
    [InlineData(101, 100, true, 1, -1, 0, -1)]
    [InlineData(-101, -100, false, -1, 1, -1, -1)]
    [InlineData(-101, -101, false, -1, -1, 1, 0)]
    public void GhostRoomPicksByParityAndMatchesItsNeighboursDoors(int x, int y, bool filterType, int up, int right, int down, int left)
    {
        Play.Dungeon();
        GameObject[] endRooms = Play.Field<GameObject[]>(Play.Ghost.GetComponent<GhostRoom>(), "EndRooms");
        int[] neighbours = { up, right, down, left };
        for (int d = 0; d < 4; d++)
        {
            if (neighbours[d] >= 0)
            {
                // The test treats endRooms[(1 << side) - 1] as an end room whose one door is on
                // that side: a neighbour above (d = 0) with a door facing the ghost gets mask 1 <<
                // 2 = 4 and index 3, while one without gets mask 1 and index 0.
                int mask = 1 << (neighbours[d] == 1 ? (d + 2) % 4 : d);
                // Neighbours sit one cell away, at 23 units per column and 13 per row, the same
                // grid Play.Cell rounds to.
                Object.Instantiate(endRooms[mask - 1], new Vector3((x + dx[d]) * 23f, (y + dy[d]) * 13f), Quaternion.identity);
            }
        }
        Object.Instantiate(Play.Ghost, new Vector3(x * 23f, y * 13f), Quaternion.identity).GetComponent<GhostRoom>().filterType = filterType;
        Host.Wait(0.1f);
        RoomData placed = Play.All<RoomData>().Single(r => Play.Cell(r) == (x, y));
        Assert.Equal((x + y) % 2 == 0, placed.GetComponent<RoomArtGenerator>() != null);
        for (int d = 0; d < 4; d++)
        {
            // A side with no neighbour is checked only in an even cell with filterType off, and
            // must then be closed; in row (-101, -100) the sum -201 gives -1, so only the
            // neighbours' sides are checked.
            if (neighbours[d] >= 0 || (!filterType && (x + y) % 2 == 0))
            {
                Assert.Equal(neighbours[d] == 1, placed.openings[d]);
            }
        }
    }

    // A ghost room that its lists cannot fill: a hallway slot takes an end room that fits; a room slot with none steps aside.
    [Fact]
    public void GhostRoomThatNoPrefabFitsDoesNotStallGeneration()
    {
        RoomManager manager = Play.Dungeon();
        GhostRoom prefab = Play.Ghost.GetComponent<GhostRoom>();
        GameObject[] endRooms = Play.Field<GameObject[]>(prefab, "EndRooms");
        GameObject[] hallways = Play.Field<GameObject[]>(prefab, "Hallways");
        // Keeps only hallways without a right-hand door, while the end room placed at (102, 100)
        // has a door facing left, so no remaining hallway fits the ghost at (101, 100).
        Example.Set(prefab, "Hallways", hallways.Where(h => !h.GetComponent<RoomData>().openings[1]).ToArray());
        // Index 7 is (1 << 3) - 1, an end room whose only door faces left, placed on the right of
        // (101, 100) and of (103, 100).
        Object.Instantiate(endRooms[7], new Vector3(102 * 23f, 100 * 13f), Quaternion.identity);
        Object.Instantiate(endRooms[7], new Vector3(104 * 23f, 100 * 13f), Quaternion.identity);
        Object.Instantiate(Play.Ghost, new Vector3(101 * 23f, 100 * 13f), Quaternion.identity);
        Host.Wait(0.1f);
        // The slot with no hallway left must take an end room whose only door, on the right, meets
        // its neighbour's.
        Assert.Equal(new[] { false, true, false, false }, Play.All<RoomData>().Single(r => Play.Cell(r) == (101, 100)).openings);

        // Example.Set changes the prefab itself, so ghosts made from now on see only the first end
        // room and the filtered hallways.
        Example.Set(prefab, "EndRooms", new[] { endRooms[0] });
        Object.Instantiate(Play.Ghost, new Vector3(103 * 23f, 100 * 13f), Quaternion.identity).GetComponent<GhostRoom>().filterType = false;
        // Set by hand so the test can see it cleared, showing that placement is not left waiting
        // on this ghost.
        manager.activeRoomPlacement = true;
        Host.Wait(0.5f);
        Assert.Empty(Host.errors);
        Assert.Empty(Play.All<GhostRoom>());
        Assert.False(manager.activeRoomPlacement);
    }
}
