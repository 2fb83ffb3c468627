/*
 * Each test drives the inherited scene with named keys or direct script calls and then checks what
 * it reads back: positions, velocities, health, sprites, texts and how often sounds played. Engine
 * runs fixed 0.02 s frames, so every duration below is a whole number of frames and the asserted
 * bounds can be traced by counting them.
 */
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, played from held keys as the player plays it.
/// </summary>
public class jobTests : sceneTest
{
    [Fact]
    public void anyKeyStartsTheGame()
    {
        scene.play(1f);
        Assert.True(scene.startingText.All(t => t.gameObject.activeSelf));
        Assert.False(scene.enemies[0].activeSelf);

        scene.play(1f, "up", "w");
        Assert.DoesNotContain(scene.startingText, t => t.gameObject.activeSelf);
        Assert.Equal(1, scene.music.timesPlayed);
        Assert.True(scene.airship.transform.position.y > 0f);
        Assert.True(scene.repairman.transform.position.y > 0f);
        Assert.True(scene.enemies[0].activeSelf);
        Assert.False(scene.enemies[3].activeSelf);
        scene.play(2f);
        Assert.Equal(2, gameManager.score);
    }

    [Fact]
    public void scoreShowsAndRaisesTheDifficulty()
    {
        // Each pair is a score and the difficulty it must give after one frame: a score one past
        // 500, 1000 or 2000 gives one more than exactly that score.
        foreach (var (score, difficulty) in new[] { (500, 1), (501, 2), (1000, 2), (1001, 3), (2000, 3), (2001, 4) })
        {
            gameManager.score = score;
            scene.play(0.02f);
            Assert.Equal("SCORE: " + score, scene.scoreText.text);
            Assert.Equal(difficulty, gameManager.difficulty);
        }
    }

    [Fact]
    public void destroyedHullEndsTheGame()
    {
        scene.play(1f, "space");
        hit(scene.hull, 10);
        // With the hull gone, up and w move neither the airship from the origin nor the repairman
        // from (100, 0), and by the end of these 1.5 s the game-over text is about half opaque.
        scene.play(1.5f, "up", "w");
        near(0f, 0f, scene.airship.transform.position);
        near(100f, 0f, scene.repairman.transform.position);
        Assert.True(scene.gameOverImage.gameObject.activeSelf);
        Assert.InRange(scene.gameOverText.color.a, 0.4f, 0.6f);

        // The wave in progress ends, and no other starts
        scene.play(8f);
        // Ships still out are switched off by hand, so any new spawn in the next 20 s would show.
        foreach (GameObject ship in scene.enemies) ship.SetActive(false);
        scene.play(20f, "space");
        Assert.DoesNotContain(scene.enemies, ship => ship.activeSelf);
        Assert.Equal(1f, scene.gameOverText.color.a, 2);
        Assert.Equal(1, scene.music.timesPlayed);
    }

    [Fact]
    public void arrowsFlyTheAirship()
    {
        Rigidbody2D body = scene.airship.GetComponent<Rigidbody2D>();
        scene.play(2f, "up");
        near(0f, 3f, new Vector3(body.velocity.x, body.velocity.y));
        // One second of right at rotateSpeed 90 takes z from 0 to -90, which eulerAngles wraps to
        // 270.
        scene.play(1f, "right");
        Assert.InRange(scene.airship.transform.eulerAngles.z, 269f, 273f);
        scene.play(4f, "down");
        Assert.Equal(-3f, Vector2.Dot(body.velocity, scene.airship.transform.up), 2);

        hit(scene.engine, 5);
        scene.play(2f, "up", "left");
        Assert.InRange(scene.airship.transform.eulerAngles.z, 269f, 273f);
        Assert.Equal(0f, body.velocity.x, 2);
        Assert.Equal(0f, body.velocity.y, 2);
    }

    [Fact]
    public void fireShootsFromTheGunsInTurn()
    {
        SpriteRenderer gunSprite = scene.gun1.GetComponent<SpriteRenderer>();
        scene.play(0.02f, "space");
        // Gun 1's mount is at (0.8, 0.8), and bulletOffset 0.5 along the unturned right axis (1,
        // 0) gives (1.3, 0.8) in the frame of firing.
        near(1.3f, 0.8f, shots("bullet").Single().transform.position);
        Assert.Equal(1, scene.gun1.GetComponent<AudioSource>().timesPlayed);
        Assert.Equal("gun 1", gunSprite.sprite.name);

        scene.play(0.02f, "space");
        Assert.Contains(shots("bullet"), b => b.transform.position.x == 1.3f && b.transform.position.y == -0.8f);
        Assert.Equal(1, scene.gun2.GetComponent<AudioSource>().timesPlayed);

        scene.play(0.5f);
        Assert.Equal("gun 3", gunSprite.sprite.name);
        scene.play(0.6f);
        Assert.Equal("gun 0", gunSprite.sprite.name);
        // Gun 1 fired in frame 1 and this is frame 57, 1.12 s later and past the 1 s fireTime, so
        // it fires again while all three bullets remain.
        scene.play(0.02f, "space");
        Assert.Equal(2, scene.gun1.GetComponent<AudioSource>().timesPlayed);
        Assert.Equal(3, shots("bullet").Length);
    }

    [Fact]
    public void bulletsFlyAlongTheirRightAxisForFiveSeconds()
    {
        // At heading 270 the right axis is (0, -1), so the bullet's velocity should come to (0,
        // -10).
        scene.play(1f, "right");
        scene.play(0.02f, "space");
        GameObject shot = shots("bullet").Single();
        scene.play(0.1f);
        Vector2 velocity = shot.GetComponent<Rigidbody2D>().velocity;
        Vector3 right = scene.airship.transform.right;
        Assert.Equal(right.x * 10f, velocity.x, 2);
        Assert.Equal(right.y * 10f, velocity.y, 2);
        // Counted from its firing frame, the bullet is still there after 4.9 s and gone after 5.1
        // s.
        scene.play(4.8f);
        Assert.Single(shots("bullet"));
        scene.play(0.2f);
        Assert.Empty(shots("bullet"));
    }

    [Fact]
    public void wavesSpawnTheirShipsAndFire()
    {
        enemyAirshipManager manager = shots("Untagged").Single(o => o.name == "enemy manager").GetComponent<enemyAirshipManager>();
        scene.play(0.02f, "space");
        // A second enable starts no second chain of waves
        manager.enableSpawner(true);
        Rigidbody2D first = scene.enemies[0].GetComponent<Rigidbody2D>();
        near(6f, -8f, scene.enemies[0].transform.position);
        Assert.Equal(2f, first.velocity.y, 2);
        scene.play(2.1f);
        Assert.True(scene.enemies.Take(3).All(ship => ship.activeSelf));
        Assert.InRange(scene.enemies[2].transform.position.y, -8f, -7.7f);

        scene.play(1.7f);
        Assert.Equal(3, shots("enemyBullet").Length);
        Assert.True(scene.enemies.Take(3).All(ship => ship.GetComponent<AudioSource>().timesPlayed == 1));

        // With a second pool longer than the first, its volley still ends
        scene = new airshipScene();
        manager = shots("Untagged").Single(o => o.name == "enemy manager").GetComponent<enemyAirshipManager>();
        typeof(enemyAirshipManager).GetField("airships", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, scene.enemies.Take(2).ToArray());
        for (int i = 3; i < 6; i++) enemyAt(i, 6f, 20f);
        manager.StartCoroutine("FireEachShip2");
        // The play runs on another task with a 10 s limit, so a volley that never ended fails this
        // assertion instead of hanging the run.
        Assert.True(Task.Run(() => scene.play(1f)).Wait(10000));
        Assert.Equal(2, shots("enemyBullet").Length);
    }

    [Fact]
    public void playerBulletDownsAnEnemyShip()
    {
        // A bullet from (1.3, 0.8) moving +x at 10 meets the ship's circle at (6, 0) once within
        // 0.1 + 0.8 = 0.9 of it, near x 5.59, about 4.3 units on, so 0.52 s is enough.
        enemyAirship ship = enemyAt(1, 6f, 0f);
        scene.play(0.02f, "space");
        scene.play(0.5f);
        Assert.False(ship.gameObject.activeSelf);
        Assert.Equal(50, gameManager.score);
        Assert.Equal(1, explosions());
        Assert.Empty(shots("bullet"));

        ship.fireLeftGun();
        Assert.Empty(shots("enemyBullet"));
        ship = enemyAt(2, 6f, 20f);
        ship.fireLeftGun();
        ship.fireRightGun();
        GameObject[] fired = shots("enemyBullet");
        // The guns sit 0.9 either side of the ship at x 6, so the bullets start at x 5.1 and 6.9.
        near(5.1f, 20f, fired[0].transform.position);
        near(6.9f, 20f, fired[1].transform.position);
        Assert.Equal(2, ship.GetComponent<AudioSource>().timesPlayed);
    }

    [Fact]
    public void enemyBulletDamagesTheComponentItHits()
    {
        // Along y 0 the bullet passes 0.8 from the gun hitboxes, more than the 0.6 reach of its
        // 0.1 circle and their 0.5, so the hull's hitbox at the origin is the one hit and its
        // health goes from 10 to 9.
        enemyAt(0, 6f, 0f).fireLeftGun();
        scene.play(1.5f);
        Assert.Equal(9, scene.hull.getHealth());
        Assert.Equal("damaged", scene.prompt(scene.hull));
        Assert.Equal(1, explosions());
        Assert.Empty(shots("enemyBullet"));
    }

    [Fact]
    public void repairmanRepairsADamagedComponent()
    {
        scene.play(0.02f, "space");
        // Gun 1 drops from 5 to 2, and one second of w walks the repairman from (100, 0) to gun
        // 1's centre at (100, 3).
        hit(scene.gun1, 3);
        scene.play(1f, "w");
        scene.play(0.02f, "e");
        Animator anim = scene.repairman.GetComponent<Animator>();
        Assert.Equal("repairmanFix", anim.trigger);
        near(100f, 3f, scene.repairman.transform.position);

        // While he repairs, holding d does not move him; ticks of 2 every 0.5 s take gun 1 from 2
        // to 4 within 0.6 s, and the next tick reaches the maximum of 5.
        scene.play(0.6f, "d");
        near(100f, 3f, scene.repairman.transform.position);
        Assert.Equal(4, scene.gun1.getHealth());
        scene.play(0.5f);
        Assert.Equal(5, scene.gun1.getHealth());
        Assert.Equal("full", scene.prompt(scene.gun1));
        Assert.Equal("repairmanIdle", anim.trigger);
        scene.play(0.5f, "d");
        Assert.True(scene.repairman.transform.position.x > 100.5f);
    }

    [Fact]
    public void wasdWalksTheRepairman()
    {
        Animator anim = scene.repairman.GetComponent<Animator>();
        scene.play(1f, "d", "w");
        Vector2 velocity = scene.repairman.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(3f, velocity.x);
        Assert.Equal(3f, velocity.y);
        Assert.Equal("repairmanWalk", anim.trigger);
        scene.play(0.1f);
        Assert.Equal("repairmanIdle", anim.trigger);
        Assert.Equal(0f, scene.repairman.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void barsShowHealthOverMax()
    {
        scene.play(0.02f);
        hit(scene.engine, 2);
        scene.play(0.02f);
        // The engine at 5 - 2 = 3 of 5 fills its bar to 0.6, and 3 more empty it, while the hull's
        // bar stays full.
        Assert.Equal(0.6f, scene.bars[0].fillAmount, 3);
        hit(scene.engine, 3);
        scene.play(0.02f);
        Assert.Equal(0f, scene.bars[0].fillAmount);
        Assert.Equal(1f, scene.bars[3].fillAmount);
    }

    [Fact]
    public void explosionsEndAfterOneSecond()
    {
        scene.play(0.02f);
        // An explosion is still present 0.9 s after the hit and gone by 1.1 s.
        hit(scene.engine, 1);
        scene.play(0.9f);
        Assert.Equal(1, explosions());
        scene.play(0.2f);
        Assert.Equal(0, explosions());
    }
}
