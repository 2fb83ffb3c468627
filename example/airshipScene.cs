using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the game's scene holds, with the scripts' serialized fields set as the scene would
/// set them, and plays it from held keys. The start and the tests both use it.
/// </summary>
public class airshipScene
{
    // The keys, as the game's input settings map them to its buttons and axes.
    public static readonly Dictionary<string, (string input, float value)> keys = new Dictionary<string, (string, float)>
    {
        ["w"] = ("RepairmanVertical", 1f), ["s"] = ("RepairmanVertical", -1f),
        ["d"] = ("RepairmanHorizontal", 1f), ["a"] = ("RepairmanHorizontal", -1f),
        ["e"] = ("Repair", 1f), ["space"] = ("Fire", 1f),
        ["up"] = ("AirshipVertical", 1f), ["down"] = ("AirshipVertical", -1f),
        ["right"] = ("AirshipHorizontal", 1f), ["left"] = ("AirshipHorizontal", -1f),
    };

    public readonly GameObject airship, repairman;
    public readonly shipComponent engine, gun1, gun2, hull;
    public readonly shipComponent[] components;
    public readonly Image[] bars;
    public readonly GameObject[] enemies;
    public readonly Text[] startingText;
    public readonly Text gameOverText, scoreText;
    public readonly Image gameOverImage;
    public readonly AudioSource music;
    /// <summary>
    /// One array serves every component as its repairSprites and gives each repair zone its first
    /// sprite, so prompt() starts as "full" for all four.
    /// </summary>
    private readonly Sprite[] prompts = { new Sprite("full"), new Sprite("damaged"), new Sprite("broken") };
    private readonly GameObject explosion;

    public airshipScene()
    {
        // Engine and the score and difficulty are static, so without this reset a second scene
        // would share the objects, coroutines, time and random sequence of the first.
        Engine.Clear();
        gameManager.score = 0;
        gameManager.difficulty = 1;

        // Made before any component, because component() hands this field to each one.
        explosion = Engine.Prefab(new GameObject("explosion"));
        explosion.AddComponent<explode>();
        // Both bullet prefabs leave the scene list at once, so they get no frames and match no tag
        // search; only their instantiated copies do.
        GameObject playerBullet = bulletPrefab("bullet", 10f, true);
        GameObject enemyBullet = bulletPrefab("enemyBullet", 5f, false);

        // Inside the ship, far from the battle: the repairman and the components he repairs
        repairman = body("repairman", 100f, 0f, 0.3f);
        repairman.AddComponent<Animator>();
        set(repairman.AddComponent<repairmanMovement>(), "moveSpeed", 3f);
        // The repairman must exist before these calls, since component() stores him in each repair
        // zone. At (100, 0) he is 3 from every component's centre, more than the 1.3 at which his
        // 0.3 circle meets a zone of radius 1, so he starts touching no zone.
        engine = component("engine", 97f, 0f, 5);
        gun1 = component("gun 1", 100f, 3f, 5);
        gun2 = component("gun 2", 100f, -3f, 5);
        hull = component("hull", 103f, 0f, 10);
        components = new[] { engine, gun1, gun2, hull };
        bars = components.Select(part => new GameObject(part.gameObject.name + " bar").AddComponent<Image>()).ToArray();
        for (int i = 0; i < components.Length; i++)
        {
            set(components[i].gameObject.AddComponent<componentUI>(), "UIbar", bars[i]);
            if (components[i] != hull) set(components[i], "nextComponent", hull);
        }

        // The airship heads along its up axis and fires its broadside guns along its right axis
        airship = body("airship", 0f, 0f, 2f);
        airship.tag = "playerAirship";
        airshipMovement movement = airship.AddComponent<airshipMovement>();
        set(movement, "moveSpeed", 3f);
        set(movement, "rotateSpeed", 90f);
        set(movement, "accelRate", 2f);
        set(movement, "engine", engine);
        airshipGun guns = airship.AddComponent<airshipGun>();
        set(guns, "gunRepairSide", new[] { gun1.gameObject, gun2.gameObject });
        set(guns, "gunShipSide", new[] { child(airship, "gun 1 mount", 0.8f, 0.8f), child(airship, "gun 2 mount", 0.8f, -0.8f) });
        set(guns, "bullet", playerBullet);
        set(guns, "fireButton", "Fire");
        set(guns, "bulletOffset", 0.5f);
        set(guns, "fireTime", 1f);
        set(guns, "spriteSeq", Enumerable.Range(0, 5).Select(i => new Sprite("gun " + i)).ToArray());
        // These offsets equal the gun mounts', and each hitbox keeps the default radius 0.5.
        hitbox(engine, 0f, -1.6f);
        hitbox(gun1, 0.8f, 0.8f);
        hitbox(gun2, 0.8f, -0.8f);
        hitbox(hull, 0f, 0f);

        // Two pools of enemy ships pass the airship's broadside, their left guns facing it
        enemies = new GameObject[6];
        for (int i = 0; i < enemies.Length; i++)
        {
            GameObject ship = enemies[i] = body("enemy " + (i + 1), 0f, 0f, 0.8f);
            ship.tag = "enemyAirship";
            ship.AddComponent<AudioSource>();
            enemyAirship script = ship.AddComponent<enemyAirship>();
            GameObject leftGun = child(ship, "left gun", -0.9f, 0f);
            // A z angle of 180 turns this gun's right axis to (-1, 0), pointing from the spawn
            // points at x 6 back toward the airship at the origin.
            leftGun.transform.eulerAngles = new Vector3(0f, 0f, 180f);
            set(script, "leftGun", leftGun);
            set(script, "rightGun", child(ship, "right gun", 0.9f, 0f));
            set(script, "bullet", enemyBullet);
            set(script, "explosion", explosion);
            // Inactive ships get no Start, FixedUpdate or Update and are skipped by the movement
            // and overlap steps until something activates them.
            ship.SetActive(false);
        }
        // The first three ships form one pool and the last three the other; both spawn points sit
        // at x 6, eight below and eight above the airship.
        enemyAirshipManager enemyManager = new GameObject("enemy manager").AddComponent<enemyAirshipManager>();
        set(enemyManager, "airships", enemies.Take(3).ToArray());
        set(enemyManager, "airships2", enemies.Skip(3).ToArray());
        set(enemyManager, "spawnPoints", new[] { place("spawn 1", 6f, -8f), place("spawn 2", 6f, 8f) });

        GameObject game = new GameObject("game manager");
        music = game.AddComponent<AudioSource>();
        gameManager manager = game.AddComponent<gameManager>();
        startingText = new[] { text("AIRSHIP"), text("PRESS ANY KEY") };
        gameOverText = text("GAME OVER");
        gameOverText.gameObject.SetActive(false);
        gameOverImage = new GameObject("game over image").AddComponent<Image>();
        gameOverImage.gameObject.SetActive(false);
        scoreText = text("SCORE: 0");
        set(manager, "repairman", repairman.GetComponent<repairmanMovement>());
        set(manager, "airship", movement);
        set(manager, "enemyManager", enemyManager);
        set(manager, "hull", hull);
        set(manager, "startingText", startingText);
        set(manager, "gameOverText", gameOverText);
        set(manager, "gameOverImage", gameOverImage);
        set(manager, "scoreText", scoreText);
    }

    /// <summary>
    /// Holds the keys from the first frame, runs 50 frames a second of game time, then lets go.
    /// </summary>
    public void play(float seconds, params string[] keyNames)
    {
        // Keys are grouped by input and their values summed: "up right" holds two axes at 1, "w s"
        // holds RepairmanVertical at 0, and a key named twice holds 2.
        foreach (var axis in keyNames.Select(name => keys[name]).GroupBy(key => key.input))
        {
            // An input not already held is marked pressed, so its button reads as down in the
            // first frame below and in no later one.
            Input.Hold(axis.Key, axis.Sum(key => key.value));
        }
        // At 50 frames a second, 1 s runs 50 frames and 0.02 s runs one; anything under 0.01 s
        // rounds to none.
        for (int frame = (int)Math.Round(seconds * 50); frame > 0; frame--)
        {
            Engine.Frame();
        }
        // Inputs never carry over, so the same key in the next call counts as newly pressed, and
        // anyKey is false between calls.
        Input.ReleaseAll();
    }

    /// <summary>
    /// Child 0 is the repair zone, the first child component() parents to a component.
    /// </summary>
    public string prompt(shipComponent part) => part.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite.name;

    public string state()
    {
        StringBuilder text = new StringBuilder();
        Vector3 ship = airship.transform.position, man = repairman.transform.position;
        text.AppendLine($"time {Time.time:0.00}  score {gameManager.score}  difficulty {gameManager.difficulty}");
        text.AppendLine($"airship ({ship.x:0.00}, {ship.y:0.00}) heading {airship.transform.eulerAngles.z:0}");
        text.AppendLine("enemies:" + string.Concat(enemies.Where(e => e.activeSelf)
            .Select(e => $" {e.name} ({e.transform.position.x:0.00}, {e.transform.position.y:0.00})")));
        text.AppendLine($"bullets: {GameObject.FindGameObjectsWithTag("bullet").Length} player, {GameObject.FindGameObjectsWithTag("enemyBullet").Length} enemy");
        text.AppendLine("game over: " + (gameOverText.gameObject.activeSelf ? $"alpha {gameOverText.color.a:0.00}" : "hidden"));
        text.AppendLine($"repairman ({man.x:0.00}, {man.y:0.00})");
        for (int i = 0; i < components.Length; i++)
        {
            // Health sits beside the bar's fill so the two can be compared, for example 3/5 beside
            // 0.60.
            text.AppendLine($"{components[i].gameObject.name}: {components[i].getHealth()}/{components[i].getMaxHealth()}  bar {bars[i].fillAmount:0.00}  prompt {prompt(components[i])}");
        }
        return text.ToString();
    }

    // Sets a serialized field, as the scene does.
    private static void set(object script, string field, object value)
    {
        // The field must be a non-public instance field declared on the script's own class; a
        // public, inherited or misspelt name makes GetField return null and the call throw
        // NullReferenceException.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    private static GameObject place(string name, float x, float y)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y);
        return obj;
    }

    /// <summary>
    /// The offset is added to the parent's world position, and SetParent keeps world position, so
    /// it is in world axes; this equals a local offset only because no parent is yet turned here.
    /// </summary>
    private static GameObject child(GameObject parent, string name, float x, float y)
    {
        GameObject obj = place(name, parent.transform.position.x + x, parent.transform.position.y + y);
        obj.transform.SetParent(parent.transform);
        return obj;
    }

    private static GameObject body(string name, float x, float y, float radius)
    {
        GameObject obj = place(name, x, y);
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<Collider2D>().radius = radius;
        return obj;
    }

    private static Text text(string shown)
    {
        Text text = new GameObject(shown).AddComponent<Text>();
        text.text = shown;
        return text;
    }

    private static GameObject bulletPrefab(string tag, float speed, bool playerBullet)
    {
        GameObject shot = Engine.Prefab(body(tag, 0f, 0f, 0.1f));
        shot.tag = tag;
        bullet script = shot.AddComponent<bullet>();
        set(script, "bulletSpeed", speed);
        set(script, "playerBullet", playerBullet);
        return shot;
    }

    // A component inside the ship, with its repair zone as child 0; guns also have their sound.
    private shipComponent component(string name, float x, float y, int maxHealth)
    {
        GameObject obj = place(name, x, y);
        obj.AddComponent<SpriteRenderer>();
        // Only names starting with "gun" get a sound, that is gun 1 and gun 2.
        if (name.StartsWith("gun")) obj.AddComponent<AudioSource>();
        shipComponent part = obj.AddComponent<shipComponent>();
        set(part, "maxHealth", maxHealth);
        set(part, "timePerRepairTick", 0.5f);
        set(part, "damagePerRepairTick", 2);
        set(part, "repairSprites", prompts);
        set(part, "explosion", explosion);
        GameObject zone = child(obj, name + " repair zone", 0f, 0f);
        zone.AddComponent<Collider2D>().radius = 1f;
        zone.AddComponent<SpriteRenderer>().sprite = prompts[0];
        set(zone.AddComponent<repairZone>(), "repairman", repairman);
        return part;
    }

    private void hitbox(shipComponent part, float x, float y)
    {
        GameObject box = child(airship, part.gameObject.name + " hitbox", x, y);
        box.tag = "playerAirshipComponent";
        box.AddComponent<Collider2D>();
        set(box.AddComponent<shipComponentHitbox>(), "componentScript", part);
    }
}
