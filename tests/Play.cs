using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the example's scenes, as a player does, and runs its frames.
public static class Play
{
    public static void Start(int seed)
    {
        Host.Reset();
        UnityEngine.Random.InitState(seed);
        Example.Register();
        Host.Start();
    }

    public static RoomManager Dungeon(int seed = 1)
    {
        Start(seed);
        Example.Do("click Start");
        Assert.True(Until(() => GameObject.Find("RoomManager") != null));
        RoomManager manager = Get<RoomManager>("RoomManager");
        Assert.True(Until(() => manager.loadPlayer && GameObject.Find("LoadingScreen").GetComponent<UnityEngine.UI.Image>().color.a == 0f, 60f));
        return manager;
    }

    public static bool Until(Func<bool> done, float seconds = 30f)
    {
        for (float t = 0f; t < seconds && !done(); t += Time.unscaledDeltaTime)
        {
            Host.Frame();
        }
        return done();
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static (int, int) Cell(Component c) => ((int)Math.Round(c.transform.position.x / 23f), (int)Math.Round(c.transform.position.y / 13f));

    public static List<T> All<T>() => Host.All<T>().ToList();
}
