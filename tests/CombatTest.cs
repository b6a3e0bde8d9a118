/*
 * Combat tests start a seeded dungeon, drive Cyrus through Example commands and advance time with
 * Host.Wait, then read enemy health, immunity, positions and the objects left in the scene.
 * Enemies are either spawned from the manager's prefab list right next to the weapon or produced
 * by walking Cyrus into an enemy room, so each check can be traced to one swing or one encounter.
 * Enemy health is often overwritten with a round number before a hit so the loss can be read
 * directly. Destruction is checked with Unity's == null, which also matches destroyed objects.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class CombatTest
{
    /// <summary>
    /// Places a Vampire copy at the weapon's position plus the offset, so a swing made from where
    /// Cyrus stands is expected to reach it without any walking.
    /// </summary>
    static EnemyHealth Target(RoomManager manager, Vector3 offset)
    {
        Vector3 hand = Play.Get<PlayerMovement>("Cyrus").activeWeapon.transform.position;
        return Object.Instantiate(manager.enemies.Find(e => e.name == "Vampire"), hand + offset, Quaternion.identity).GetComponent<EnemyHealth>();
    }

    [Fact]
    public void SwingHurtsAndKnocksBackAnEnemyAndAKillCounts()
    {
        RoomManager manager = Play.Dungeon();
        PlayerAttack attack = Play.Get<PlayerAttack>("Cyrus");
        Example.Do("Attack");
        // Before a weapon is taken, Attack must leave damage switched off.
        Assert.False(attack.attackDamageEnabled);
        Play.TakeWeapon(Play.All<ConstructWeapon>().Single());
        // PlayerTest shows that this mouse position turns Cyrus to face right.
        Example.Do("mouse 1900 540");
        float damage = Play.Cyrus.GetComponentInChildren<WeaponDamage>().attackDamage;
        EnemyHealth enemy = Target(manager, new Vector3(0f, 1.2f));
        // Fixed at 100 so that the loss reads directly, whatever scaling the spawn applied.
        enemy.health = 100f;
        float y = enemy.transform.position.y;
        Host.Wait(0.1f);
        Example.Do("Attack");
        Host.Wait(0.2f);
        float lost = 100f - enemy.health;
        // Accepts a plain hit or one with a bonus of damage / 5, but at least 1: damage 10 gives
        // 10 or 12, and damage 3 gives 3 or 4.
        Assert.Contains(lost, new[] { damage, damage + Mathf.Max(1f, damage / 5f) });
        Assert.True(enemy.isImmune);
        Assert.True(enemy.transform.position.y > y);
        // The popup must show the lost amount as float ToString gives it, so a loss of 12 shows
        // "12".
        Assert.Equal(lost.ToString(), GameObject.Find("DamagePopup(Clone)").GetComponent<TextMeshPro>().text);
        // With the 0.2 seconds above this makes 1.5 seconds since the swing, by which time
        // immunity has ended and the popup is gone.
        Host.Wait(1.3f);
        Assert.False(enemy.isImmune);
        Assert.Null(GameObject.Find("DamagePopup(Clone)"));

        enemy = Target(manager, new Vector3(0f, 1.2f));
        enemy.health = 1f;
        Host.Wait(0.1f);
        Example.Do("Attack");
        Host.Wait(0.1f);
        // Unity's == treats a destroyed object as null, whereas Assert.Null would only check the
        // reference.
        Assert.True(enemy == null);
        // The first enemy survived its hit at 100 health, so this kill is the only one counted.
        Assert.Equal(1, RoomManager.enemiesKilled);
    }

    [Fact]
    public void OneSwingHurtsAnEnemyOnce()
    {
        RoomManager manager = Play.Dungeon();
        Play.TakeWeapon(Play.All<ConstructWeapon>().Single());
        Example.Do("mouse 1900 540");
        EnemyHealth enemy = Target(manager, new Vector3(0f, 1.2f));
        enemy.health = 100f;
        Host.Wait(0.1f);
        Example.Do("Attack");
        Host.Wait(0.1f);
        float health = enemy.health;
        Vector3 at = enemy.transform.position;
        // Moves the enemy 20 units away and back while the swing may still be active, so it leaves
        // and re-enters the weapon's reach; its health must not drop a second time.
        enemy.transform.position = at + new Vector3(0f, 20f);
        Host.Wait(0.05f);
        enemy.transform.position = at;
        Host.Wait(0.05f);
        Assert.Equal(health, enemy.health);
    }

    [Fact]
    public void EnteringAnEnemyRoomClosesTheGatesUntilAllItsEnemiesAreDead()
    {
        Play.Dungeon();
        EnemySpawnerCollider spawner = Play.All<EnemySpawnerCollider>()[0];
        GameObject gates = spawner.transform.Find("Gates").gameObject;
        Play.Walk(spawner.transform.position);
        Assert.True(gates.activeInHierarchy);
        // Once the encounter has begun, the room's entry trigger is expected to be switched off.
        Assert.False(spawner.GetComponent<BoxCollider2D>().enabled);
        List<EnemyHealth> enemies = Play.All<EnemyHealth>();
        Assert.Equal(4, enemies.Count);
        // Base health is 7 for a Vampire and 10 for any other enemy, scaled by room difficulty: 2
        // gives 1.25, 4 gives 1, 6 gives 0.75; any other difficulty makes the dictionary lookup
        // throw.
        float scale = new Dictionary<int, float> { { 2, 1.25f }, { 4, 1f }, { 6, 0.75f } }[spawner.roomDifficulty];
        foreach (EnemyHealth enemy in enemies)
        {
            Assert.Equal((enemy.name == "Vampire(Clone)" ? 7f : 10f) * scale, enemy.health);
        }
        Assert.All(enemies, e => Assert.InRange(e.transform.position.x - spawner.transform.position.x, -7f, 7f));
        Assert.All(Play.All<VampireAI>(), v => Assert.Equal((Vector2)spawner.transform.position, v.roomCenter));
        // The art room that shares the spawner's cell must show its RedTorch.
        Assert.True(Play.All<RoomArtGenerator>().Single(r => Play.Cell(r) == Play.Cell(spawner)).transform.Find("RedTorch").gameObject.activeInHierarchy);
        // The gates stay while even one enemy is left; once the last is destroyed, the spawner and
        // its gates are destroyed as well.
        enemies.Skip(1).ToList().ForEach(e => Object.Destroy(e.gameObject));
        Host.Wait(0.1f);
        Assert.True(gates.activeInHierarchy);
        Object.Destroy(enemies[0].gameObject);
        Host.Wait(0.1f);
        Assert.True(spawner == null && gates == null);
    }

    [Theory]
    [InlineData(10f, 4, 1, 10f)]
    [InlineData(10f, 2, 1, 12.5f)]
    [InlineData(7f, 6, 1, 5.25f)]
    [InlineData(10f, 4, 3, 15.8117f)]
    [InlineData(7f, 2, 2, 11.3715f)]
    [InlineData(12f, 4, 3, 12f)]
    public void HealthScalesWithDepthAndDifficulty(float health, int difficulty, int depth, float scaled)
    {
        // Start alone resets and seeds the host without entering a dungeon, so the enemy is a bare
        // object carrying only EnemyHealth.
        Play.Start(1);
        EnemyHealth enemy = new GameObject("Enemy").AddComponent<EnemyHealth>();
        enemy.health = health;
        enemy.HealthScale(difficulty, depth);
        // The depth-1 rows match the difficulty factors above (10 at difficulty 2 gives 12.5, 7 at
        // difficulty 6 gives 5.25), and at depth 3 an enemy with 10 health grows while one with 12
        // comes out unchanged; all to 3 decimals.
        Assert.Equal(scaled, enemy.health, 3);
    }

    static EnemySpawnerCollider Encounter(string kind)
    {
        RoomManager manager = Play.Dungeon();
        // Removes every prefab except the named one from the manager's list before the room is
        // entered, so the encounter is expected to spawn only that kind.
        manager.enemies.RemoveAll(e => e.name != kind);
        EnemySpawnerCollider spawner = Play.All<EnemySpawnerCollider>()[0];
        Play.Walk(spawner.transform.position);
        return spawner;
    }

    [Fact]
    public void SludgeChasesAndSpitsAtCyrus()
    {
        Encounter("Sludge");
        SludgeAI sludge = Play.All<SludgeAI>()[0];
        float timer = sludge.spitTimer;
        sludge.GetComponent<EnemyHealth>().isImmune = true;
        Host.Frame();
        // For example, a timer of 1 and a frame of 0.02 seconds must give 1.28.
        Assert.Equal(timer + 0.3f - Time.deltaTime, sludge.spitTimer, 3);
        float far = Vector3.Distance(sludge.transform.position, Play.Cyrus.transform.position);
        PlayerHealth health = Play.Get<PlayerHealth>("Cyrus");
        Assert.True(Play.Until(() => GameObject.Find("Spit(Clone)") != null, 7f));
        Assert.True(Vector3.Distance(sludge.transform.position, Play.Cyrus.transform.position) < far);
        Assert.True(Play.Until(() => GameObject.Find("Spit(Clone)") == null, 2f));
        // Each spit that lands takes exactly 10 health, so the loss must be a multiple of 10, and
        // the next assert requires that at least one spit landed.
        Assert.Equal(0f, (100f - health.health) % 10f);
        Assert.True(health.health < 100f);
    }

    [Fact]
    public void VampireWandersThenSendsABatThatHurtsOnce()
    {
        EnemySpawnerCollider spawner = Encounter("Vampire");
        List<VampireAI> vampires = Play.All<VampireAI>();
        // Only one vampire is kept, so the single bat and the 10-point loss below can be traced to
        // it.
        vampires.Skip(1).ToList().ForEach(v => Object.Destroy(v.gameObject));
        VampireAI vampire = vampires[0];
        Vector3 start = vampire.transform.position;
        Host.Wait(1f);
        Assert.NotEqual(start, vampire.transform.position);
        // The vampire must wander yet stay within 10 units horizontally of the room centre.
        Assert.InRange(vampire.transform.position.x - spawner.transform.position.x, -10f, 10f);
        Assert.True(Play.Until(() => GameObject.Find("Bat(Clone)") != null, 10f));
        // The vampire's sprite is hidden while its bat is out and must show again once the bat is
        // gone.
        Assert.False(vampire.GetComponent<SpriteRenderer>().enabled);
        BatAI bat = Play.Get<BatAI>("Bat(Clone)");
        Assert.True(Play.Until(() => bat.returning, 5f));
        Host.Wait(0.1f);
        // Once returning, the bat's colour must match the given Color32; comparing ToString text
        // rather than the floats lets rounding from the byte conversion pass.
        Assert.Equal(((Color)new Color32(188, 188, 188, 150)).ToString(), bat.GetComponent<SpriteRenderer>().color.ToString());
        Assert.True(Play.Until(() => bat == null, 5f));
        Host.Wait(0.1f);
        // Exactly 10 health lost means the bat hurt Cyrus once over its whole flight out and back.
        Assert.Equal(90f, Play.Get<PlayerHealth>("Cyrus").health);
        Assert.True(vampire.GetComponent<SpriteRenderer>().enabled);
    }
}
