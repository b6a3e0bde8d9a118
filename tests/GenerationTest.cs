using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GenerationTest
{
    [Theory]
    [InlineData(1)]
    public void DungeonIsConnectedWithMatchingDoors(int seed)
    {
        RoomManager manager = Play.Dungeon(seed);
        Dictionary<(int, int), RoomData> cells = Play.All<RoomData>().ToDictionary(Play.Cell);
        List<RoomData> rooms = cells.Values.Where(r => r.GetComponent<RoomArtGenerator>() != null).ToList();
        System.Console.WriteLine($"seed {seed}: rooms {rooms.Count} cells {cells.Count} complexity {manager.dungeonComplexity} errors {Host.errors.Count}");
        Assert.Empty(Host.errors);
        Assert.True(rooms.Count >= manager.dungeonComplexity);
        Assert.True(cells.Count > rooms.Count);
        int[] dx = { 0, 1, 0, -1 }, dy = { 1, 0, -1, 0 };
        HashSet<(int, int)> reached = new HashSet<(int, int)> { (0, 0) };
        Queue<(int, int)> next = new Queue<(int, int)>(reached);
        while (next.Count > 0)
        {
            (int x, int y) = next.Dequeue();
            RoomData here = cells[(x, y)];
            Assert.Equal((x + y) % 2 == 0, here.GetComponent<RoomArtGenerator>() != null);
            for (int d = 0; d < 4; d++)
            {
                if (here.openings[d])
                {
                    Assert.True(cells[(x + dx[d], y + dy[d])].openings[(d + 2) % 4]);
                    if (reached.Add((x + dx[d], y + dy[d])))
                    {
                        next.Enqueue((x + dx[d], y + dy[d]));
                    }
                }
            }
        }
        Assert.Equal(cells.Count, reached.Count);
        Assert.Null(GameObject.Find("Door"));
    }
}
