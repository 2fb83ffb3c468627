/*
 * Moves a spawned bullet along its local right axis at bulletSpeed and destroys it after five
 * seconds or when it touches most trigger colliders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bullet : MonoBehaviour
{
    [SerializeField]
    private float bulletSpeed;
    [SerializeField]
    private bool playerBullet;
    private Rigidbody2D body;

    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        body.velocity = transform.right * bulletSpeed;

        StartCoroutine("SelfDestruct");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Nothing tagged playerAirship stops a bullet; player bullets also pass
        // playerAirshipComponent objects, enemy bullets pass enemyAirship objects.
        if (other.gameObject.tag != "playerAirship" && 
            ((playerBullet && other.gameObject.tag != "playerAirshipComponent") || 
            (playerBullet == false && other.gameObject.tag != "enemyAirship")))
            Destroy(gameObject);
    }

    IEnumerator SelfDestruct()
    {
        yield return new WaitForSeconds(5);

        Destroy(gameObject);
    }
}
