using UnityEngine;

/// <summary>
/// Turns every trigger entry by an object tagged enemyBullet into one damageComponent call; the
/// bullet itself is not touched here, and other tags are ignored.
/// </summary>
public class shipComponentHitbox : MonoBehaviour
{
    [SerializeField]
    private shipComponent componentScript = null; // The ship component script this hitbox belongs to, used when the component gets hit by a bullet.

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // Called when collider 'other' enters the trigger collider attached to this object (must be a trigger).
    void OnTriggerEnter2D(Collider2D other)
    {
        // Checks if the other trigger is an object with the "enemyBullet" tag, indicating whether or not it's actually the bullet.
        if(other.gameObject.tag == "enemyBullet")
        {
            // Damages the component pointed to by 'componentScript'
            componentScript.damageComponent();
        }
    }
}
