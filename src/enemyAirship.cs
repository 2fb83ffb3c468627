using UnityEngine;

public class enemyAirship : MonoBehaviour
{
    [SerializeField]
    private GameObject leftGun;
    [SerializeField]
    private GameObject rightGun;
    [SerializeField]
    private GameObject bullet;
    [SerializeField]
    private GameObject explosion;
    private AudioSource aud;

    // Start is called before the first frame update
    void Start()
    {
        aud = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A hit hides the ship rather than destroying it, so the manager can reuse it in later
        // waves. Each kill adds 50 to the score.
        if (other.gameObject.tag == "bullet")
        {
            Instantiate(explosion, gameObject.transform.position, gameObject.transform.rotation);

            // Deactivating also stops further trigger hits on this ship.
            gameObject.SetActive(false);

            gameManager.score += 50;
        }
    }

    public void fireLeftGun()
    {
        // Inactive ships, whether shot down or not yet spawned, fire nothing.
        if (gameObject.activeSelf)
        {
            // Create a new bullet from the current gun
            Instantiate(bullet, leftGun.transform.position, leftGun.transform.rotation);

            aud.Play();
        }
    }

    public void fireRightGun()
    {
        if (gameObject.activeSelf)
        {
            // Create a new bullet from the current gun
            Instantiate(bullet, rightGun.transform.position, rightGun.transform.rotation);

            aud.Play();
        }
    }
}
