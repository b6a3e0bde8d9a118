/*
 * Checks the weapons generated on pedestals in the dungeon scene. One test compares the scene's
 * single forged weapon with the part lists on RoomManager's MaterialHolder. Another picks that
 * weapon up and then swaps it for the weapon on a second pedestal. The theories pin down the stat
 * table, the depth-driven material weights and the colours of the stat text. Every test begins
 * with Play.Dungeon and finds objects by name, so the tests depend on those scene object names.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class WeaponTest
{
    /// <summary>
    /// Every material name the tests accept; the assertions check that a renderer's material name
    /// appears in this list.
    /// </summary>
    static readonly string[] materials = { "Rusty", "PigIron", "Bone", "Bronze", "Steel", "Cobalt", "Peridot", "Mithril" };

    [Fact]
    public void PedestalWeaponIsForgedAndShowsItsStatsToThePlayerStandingAtIt()
    {
        Play.Dungeon();
        ConstructWeapon weapon = Play.All<ConstructWeapon>().Single();
        MaterialHolder holder = Play.Get<MaterialHolder>("RoomManager");
        // Both this array and hiltLengths are indexed by chosenHilt, so their entries must stay in
        // the same order.
        List<GameObject>[] blades = { holder.lHiltObjects, holder.sHiltObjects, holder.lShaftObjects, holder.sShaftObjects };
        float[] hiltLengths = { 0.75f, 0.49f, 2.04f, 1.37f };
        BladeDamage blade = weapon.GetComponentInChildren<BladeDamage>();
        Assert.Contains(blades[weapon.chosenHilt], b => b.GetComponent<BladeDamage>().length == blade.length);
        Assert.Equal(holder.handleObjects[weapon.chosenHilt].xOffset, weapon.handle.transform.position.x - weapon.transform.position.x, 4);
        // Hitbox width is the hilt length plus the blade length plus 0.5. For example, hilt 0 with
        // a blade of length 1 gives 0.75 + 1 + 0.5 = 2.25.
        Assert.Equal(hiltLengths[weapon.chosenHilt] + blade.length + 0.5f, weapon.transform.Find("Hitbox").GetComponent<BoxCollider2D>().size.x, 4);
        Assert.Contains(weapon.handle.GetComponent<SpriteRenderer>().material.name, materials);
        Assert.Contains(blade.GetComponent<SpriteRenderer>().material.name, materials);
        // The final damage in WeaponDamage must never fall below the blade's base damage.
        Assert.True(blade.GetComponent<WeaponDamage>().attackDamage >= blade.attackDamage);

        GameObject stats = weapon.transform.Find("StatsBackground").gameObject;
        Assert.False(stats.activeInHierarchy);
        // Standing on the weapon shows its stats panel, and walking away to (-6, 0) hides it
        // again.
        Play.Walk(weapon.transform.position);
        Assert.True(stats.activeInHierarchy);
        Assert.Equal(blade.GetComponent<WeaponDamage>().attackDamage.ToString(), stats.transform.Find("DamageText").GetComponent<TextMeshPro>().text);
        Play.Walk(new Vector3(-6f, 0f));
        Assert.False(stats.activeInHierarchy);
    }

    [Fact]
    public void InteractTakesTheWeaponAndDropsTheHeldOne()
    {
        Play.Dungeon();
        PlayerMovement player = Play.Get<PlayerMovement>("Cyrus");
        ConstructWeapon first = Play.All<ConstructWeapon>().Single();
        Play.TakeWeapon(first);
        WeaponDamage stats = first.GetComponentInChildren<WeaponDamage>();
        Assert.Same(player.gameObject, first.transform.parent.gameObject);
        Assert.Same(first.gameObject, player.activeWeapon);
        Assert.True(first.isHeld);
        Assert.Null(GameObject.Find("Blockades"));
        // Move speed is 9 plus the weapon's playerSpeed. Attack duration is 0.8 minus a tenth of
        // attackSpeed, floored at 0.05. For example, attackSpeed 7 gives 0.1, and attackSpeed 9
        // clamps to 0.05.
        Assert.Equal(9f + stats.playerSpeed, player.moveSpeed);
        Assert.Equal(Mathf.Max(0.05f, 0.8f - stats.attackSpeed / 10), Play.Get<PlayerAttack>("Cyrus").totalDuration);

        // Walking into a pedestal reveals a second weapon; spare is whichever weapon is not the
        // one already held.
        Play.WalkInto("Pedestal(Clone)");
        ConstructWeapon spare = Play.All<ConstructWeapon>().Single(w => w != first);
        Play.TakeWeapon(spare);
        Assert.Same(spare.gameObject, player.activeWeapon);
        // The dropped weapon is unparented, marked not held and has its collider enabled again,
        // while speed follows the new weapon.
        Assert.Null(first.transform.parent);
        Assert.False(first.isHeld);
        Assert.True(first.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(9f + spare.GetComponentInChildren<WeaponDamage>().playerSpeed, player.moveSpeed);
    }

    [Theory]
    [InlineData(0, "Rusty", "Rusty", 1f, 3f, -0.5f)]
    [InlineData(0, "PigIron", "Bronze", 6f, 3f, -1.5f)]
    [InlineData(1, "Mithril", "Mithril", 102f, 7f, 5f)]
    [InlineData(1, "Bone", "Cobalt", 16f, 7f, 2.5f)]
    [InlineData(2, "Steel", "Bone", 13f, 0f, -3f)]
    [InlineData(3, "Cobalt", "Peridot", 39f, 4f, 0f)]
    public void StatsComeFromTheHiltTypeAndBothMaterials(int hilt, string handleMaterial, string bladeMaterial, float damage, float attackSpeed, float playerSpeed)
    {
        Play.Dungeon();
        GameObject weapon = new GameObject("Weapon");
        // Building the object inactive keeps Unity from calling the added components' Awake, so
        // Run computes stats only from the fields set below.
        weapon.SetActive(false);
        ConstructWeapon construct = weapon.AddComponent<ConstructWeapon>();
        construct.chosenHilt = hilt;
        construct.handle = new GameObject("Handle");
        construct.handle.AddComponent<SpriteRenderer>().material = new Material(handleMaterial);
        GameObject blade = new GameObject("Blade");
        blade.transform.parent = weapon.transform;
        blade.AddComponent<SpriteRenderer>().material = new Material(bladeMaterial);
        blade.AddComponent<BladeDamage>();
        WeaponDamage stats = blade.AddComponent<WeaponDamage>();
        stats.Run();
        // Comparing the values as one tuple makes a failure report all three stats together.
        Assert.Equal((damage, attackSpeed, playerSpeed), (stats.attackDamage, stats.attackSpeed, stats.playerSpeed));
    }

    [Theory]
    [InlineData(1, 2, 0.5f)]
    [InlineData(1, 3, 0.1f)]
    [InlineData(1, 4, 0f)]
    [InlineData(5, 0, 42.0988f)]
    [InlineData(10, 0, 10f)]
    [InlineData(30, 6, 13.8010f)]
    [InlineData(40, 6, 10f)]
    public void MaterialWeightsFollowTheirDepthCurves(int depth, int material, float weight)
    {
        Play.Dungeon();
        MaterialHolder holder = Play.Get<MaterialHolder>("RoomManager");
        holder.currentDepth = depth;
        GameObject part = new GameObject("Part");
        part.AddComponent<SpriteRenderer>();
        part.AddComponent<MaterialChooser>().Run();
        // Depths above 10 read positiveMaterials and all other depths read negativeMaterials. For
        // example, depth 5, material 0 reads negativeMaterials[0] and expects 42.0988, within
        // three decimals.
        Assert.Equal(weight, (depth > 10 ? holder.positiveMaterials : holder.negativeMaterials)[material].weight, 3);
        Assert.Contains(part.GetComponent<SpriteRenderer>().material.name, materials);
    }

    [Theory]
    [InlineData(1f, 0, 145, 34)]
    [InlineData(-1f, 198, 44, 63)]
    [InlineData(0f, 50, 76, 91)]
    public void StatsAreColouredAgainstTheHeldWeapon(float better, byte r, byte g, byte b)
    {
        Play.Dungeon();
        Play.TakeWeapon(Play.All<ConstructWeapon>().Single());
        Play.WalkInto("Pedestal(Clone)");
        WeaponDamage held = Play.Cyrus.GetComponentInChildren<WeaponDamage>();
        WeaponDamage other = Play.All<WeaponDamage>().Single(w => w != held);
        // The same offset is added to all three stats: +1 makes the other weapon better, -1 worse
        // and 0 equal.
        other.attackDamage = held.attackDamage + better;
        other.playerSpeed = held.playerSpeed + better;
        other.attackSpeed = held.attackSpeed + better;
        // A short wait lets the stats display recolour after the values change.
        Host.Wait(0.1f);
        foreach (string text in new[] { "DamageText", "PlayerSpeedText", "AttackSpeedText" })
        {
            Color color = other.transform.parent.Find("StatsBackground/" + text).GetComponent<TextMeshPro>().color;
            // Comparing formatted strings matches the colours at the precision that ToString
            // prints, rather than requiring exact float equality.
            Assert.Equal(((Color)new Color32(r, g, b, 255)).ToString(), color.ToString());
        }
    }
}
