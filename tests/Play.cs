/*
 * Tests use these helpers to build a dungeon from a given seed and to find objects and components
 * by name, read private fields by reflection and map positions to room cells. Start resets the
 * host and seeds Unity's random generator before registering and starting the example, so the same
 * seed gives the same run of random numbers. Until counts its time limit in unscaled time, so the
 * limit still runs out while timeScale is 0. Tests run one at a time, because the host, Time and
 * RoomManager.enemiesKilled are static and shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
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
        return Enter();
    }

    public static RoomManager Enter()
    {
        Example.Do("click Start");
        Assert.True(Until(() => GameObject.Find("RoomManager") != null));
        // Read once the first scene object exists, since ghost-room tests take the prefab from
        // here.
        Ghost = GameObject.Find("SpawnPoint").GetComponent<SpawnPoint>().ghostRoom;
        return Ready();
    }

    public static RoomManager Ready()
    {
        RoomManager manager = Get<RoomManager>("RoomManager");
        // Ready needs both loadPlayer set and a loading screen alpha of exactly 0; a partial fade
        // keeps waiting, for up to 60 seconds.
        Assert.True(Until(() => manager.loadPlayer && Get<Image>("LoadingScreen").color.a == 0f, 60f));
        return manager;
    }

    public static bool Until(Func<bool> done, float seconds = 30f)
    {
        for (float t = 0f; t < seconds && !done(); t += Time.unscaledDeltaTime)
        {
            Host.Frame();
        }
        // Checking once more lets a condition met on the last frame still count.
        return done();
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>
    /// A position of (46, -13) gives cell (2, -1).
    /// </summary>
    public static (int, int) Cell(Component c) => ((int)Math.Round(c.transform.position.x / 23f), (int)Math.Round(c.transform.position.y / 13f));

    public static List<T> All<T>() => Host.All<T>().ToList();

    public static GameObject Ghost { get; private set; }

    public static GameObject Cyrus => GameObject.Find("Cyrus");

    // Stands Cyrus on the spot, as if he had walked there.
    public static void Walk(Vector3 to)
    {
        Cyrus.transform.position = to;
        // The wait gives the game frames to react to the new position.
        Host.Wait(0.1f);
    }

    // Walks into the room (not the first one) that holds the named pedestal or staircase.
    public static void WalkInto(string room)
    {
        // Cell (0, 0) is excluded so the start room is never chosen, and Single throws if any
        // other room also matches.
        Walk(All<NonSpawnerCollider>().Single(n => n.name == room && Cell(n) != (0, 0)).transform.position);
    }

    public static void TakeWeapon(ConstructWeapon weapon)
    {
        Walk(weapon.transform.position);
        Example.Do("Interact");
    }

    public static RoomManager Descend()
    {
        WalkInto("StaircaseRoom(Clone)");
        Example.Do("Interact");
        Assert.True(Until(() => !Get<RoomManager>("RoomManager").loadPlayer));
        return Ready();
    }
}
