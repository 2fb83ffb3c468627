using System.Linq;
using UnityEngine;
using Xunit;

// The scene and the score are global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a new scene, built as the start builds it.
/// </summary>
public abstract class sceneTest
{
    protected airshipScene scene = new airshipScene();

    protected static GameObject[] shots(string tag) => GameObject.FindGameObjectsWithTag(tag);

    protected static int explosions() => GameObject.FindGameObjectsWithTag("Untagged").Count(o => o.name == "explosion");

    protected static void near(float x, float y, Vector3 position)
    {
        Assert.Equal(x, position.x, 2);
        Assert.Equal(y, position.y, 2);
    }

    protected static void hit(shipComponent part, int times)
    {
        for (int i = 0; i < times; i++) part.damageComponent();
    }

    // An enemy ship placed still at (x, y), started and ready to fire.
    protected enemyAirship enemyAt(int index, float x, float y)
    {
        GameObject ship = scene.enemies[index];
        ship.SetActive(true);
        ship.transform.position = new Vector3(x, y);
        ship.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        scene.play(0.02f);
        return ship.GetComponent<enemyAirship>();
    }
}
