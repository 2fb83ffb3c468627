/*
 * Each test drives a fresh airshipScene frame by frame with play(seconds, key). It then checks
 * what follows through bullets found by tag, component health and prompts, explosion counts, the
 * repairman's animator trigger and gun audio counts. The tag and wave tests build a new scene for
 * every case, so no state carries between cases.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: gun turns, the damage chain, repairs, bullet tags and wave picks.
/// </summary>
public class ruleTests : sceneTest
{
    [Fact]
    public void brokenOrCoolingGunsArePassedOver()
    {
        scene.play(0.02f);
        // Five hits break gun1, so the space press below fires from the other gun.
        hit(scene.gun1, 5);
        scene.play(0.02f, "space");
        near(1.3f, -0.8f, shots("bullet").Single().transform.position);
        // A second press this soon adds no bullet, so that gun is still cooling.
        scene.play(0.02f, "space");
        Assert.Single(shots("bullet"));
        Assert.Equal(0, scene.gun1.GetComponent<AudioSource>().timesPlayed);

        // After waiting 1.1 s, space fires again from gun2, which has now played its sound twice.
        scene.play(1.1f);
        scene.play(0.02f, "space");
        Assert.Equal(2, shots("bullet").Length);
        Assert.Equal(2, scene.gun2.GetComponent<AudioSource>().timesPlayed);
    }

    [Fact]
    public void hitsAtZeroGoToTheNextComponentOrAreDropped()
    {
        scene.play(0.02f);
        hit(scene.gun1, 4);
        Assert.Equal("damaged", scene.prompt(scene.gun1));
        // The fifth hit breaks gun1. The sixth finds it at 0 and passes to the hull, which drops
        // to 9. That makes six explosions, one per hit.
        hit(scene.gun1, 1);
        Assert.Equal("broken", scene.prompt(scene.gun1));
        hit(scene.gun1, 1);
        Assert.Equal(0, scene.gun1.getHealth());
        Assert.Equal(9, scene.hull.getHealth());
        Assert.Equal(6, explosions());

        // Nine of these hits take the hull from 9 to 0, giving 6 + 9 = 15 explosions. The tenth,
        // at zero, is dropped with no explosion.
        hit(scene.hull, 10);
        Assert.Equal(0, scene.hull.getHealth());
        Assert.Equal("broken", scene.prompt(scene.hull));
        Assert.Equal(15, explosions());
    }

    [Fact]
    public void repairStartsOnlyInTheZoneOnADamagedComponentAndEndsOnE()
    {
        Animator anim = scene.repairman.GetComponent<Animator>();
        scene.play(0.02f, "space");
        scene.play(1f, "w");
        // Nothing is damaged yet, so pressing e leaves the repairman idle.
        scene.play(0.02f, "e");
        Assert.Equal("repairmanIdle", anim.trigger);

        hit(scene.gun2, 4);
        // The repairman stands in gun1's zone, so holding e leaves gun2 at 1 and gun1 at full 5.
        scene.play(0.6f, "e");
        Assert.Equal(5, scene.gun1.getHealth());
        Assert.Equal(1, scene.gun2.getHealth());

        hit(scene.gun1, 4);
        // Gun1 at 1 gains 2 health over 0.6 s of repair.
        scene.play(0.6f, "e");
        Assert.Equal(3, scene.gun1.getHealth());
        // A second press of e ends the repair, and one more second adds nothing.
        scene.play(0.02f, "e");
        Assert.Equal("repairmanIdle", anim.trigger);
        scene.play(1f);
        Assert.Equal(3, scene.gun1.getHealth());
        Assert.Equal("damaged", scene.prompt(scene.gun1));
    }

    [Fact]
    public void bulletsPassOrEndByTag()
    {
        // Each case gives who fires, the tag of a wall in the bullet's path, and whether the
        // bullet passes it.
        var cases = new (bool player, string tag, bool passes)[]
        {
            (true, "playerAirship", true), (true, "playerAirshipComponent", true), (true, "enemyAirship", false), (true, "enemyBullet", false),
            (false, "playerAirship", true), (false, "enemyAirship", true), (false, "playerAirshipComponent", false), (false, "bullet", false),
        };
        foreach (var (player, tag, passes) in cases)
        {
            scene = new airshipScene();
            GameObject wall = new GameObject("wall") { tag = tag };
            wall.AddComponent<Collider2D>();
            if (player)
            {
                wall.transform.position = new Vector3(4f, 0.8f);
                scene.play(0.5f, "space");
            }
            else
            {
                wall.transform.position = new Vector3(3f, 20f);
                enemyAt(0, 6f, 20f).fireLeftGun();
                scene.play(0.8f);
            }
            // A bullet passes when exactly one bullet of its side's tag still exists.
            Assert.True(passes == (shots(player ? "bullet" : "enemyBullet").Length == 1), tag);
        }
    }

    [Fact]
    public void wavesPickedAreThoseTheDifficultyAllows()
    {
        // A wave is named by its ships' speed and the pools it sends: Seq1 is 2 first, Seq6 is 3 both.
        var allowed = new Dictionary<int, string[]>
        {
            [1] = new[] { "2 first", "2 second" },
            [2] = new[] { "2 first", "2 second", "2 both" },
            [3] = new[] { "3 first", "3 second" },
            [4] = new[] { "3 first", "3 second", "3 both" },
        };
        foreach (var (difficulty, waves) in allowed)
        {
            scene = new airshipScene();
            scene.airship.transform.position = new Vector3(-100f, 0f);
            gameManager.difficulty = difficulty;
            scene.play(0.02f, "space");
            HashSet<string> seen = new HashSet<string>();
            for (int frame = 0; frame < 3000; frame++)
            {
                scene.play(0.02f);
                // A wave is recognised when enemies[0] sits at y = -8 or enemies[3] at y = 8. Its
                // speed is the absolute vertical velocity.
                bool first = scene.enemies[0].transform.position.y == -8f, second = scene.enemies[3].transform.position.y == 8f;
                if (!first && !second) continue;
                float speed = scene.enemies[first ? 0 : 3].GetComponent<Rigidbody2D>().velocity.y;
                seen.Add($"{System.Math.Abs(speed)} {(first && second ? "both" : first ? "first" : "second")}");
            }
            // Over 3000 frames of 0.02 s, every wave seen must be allowed, and at least two kinds
            // must appear.
            Assert.Subset(new HashSet<string>(waves), seen);
            Assert.True(seen.Count >= 2, difficulty.ToString());
        }
    }
}
