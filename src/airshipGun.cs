using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires the ship's guns in turn. gunRepairSide and gunShipSide are parallel arrays: index i in
/// each is the same gun, so gunShipSide must be at least as long as gunRepairSide.
/// </summary>
public class airshipGun : MonoBehaviour
{
    [SerializeField]
    private GameObject[] gunRepairSide;
    [SerializeField]
    private GameObject[] gunShipSide;
    [SerializeField]
    private GameObject bullet;
    [SerializeField]
    private string fireButton;
    [SerializeField]
    private float bulletOffset;
    private int gunNum = 0;
    [SerializeField]
    private float fireTime;
    [SerializeField]
    private Sprite[] spriteSeq;
    private shipComponent[] componentScript;
    /// <summary>
    /// True while a gun may fire. It is cleared for fireTime seconds after each shot.
    /// </summary>
    private bool[] gunTimers;
    private SpriteRenderer[] spriteRenderers;

    private AudioSource[] auds;

    // Start is called before the first frame update
    void Start()
    {
        componentScript = new shipComponent[gunRepairSide.Length];
        spriteRenderers = new SpriteRenderer[gunRepairSide.Length];
        gunTimers = new bool[gunRepairSide.Length];
        auds = new AudioSource[gunRepairSide.Length];
        for(int i = 0; i < gunRepairSide.Length; i++)
        {
            componentScript[i] = gunRepairSide[i].GetComponent<shipComponent>();
            spriteRenderers[i] = gunRepairSide[i].GetComponent<SpriteRenderer>();
            auds[i] = gunRepairSide[i].GetComponent<AudioSource>();
            gunTimers[i] = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButtonDown(fireButton))
        {
            fireGun(0);
        }
    }

    /// <summary>
    /// checkCnt counts the guns already tried, so a press with every gun broken or cooling down
    /// stops once it reaches the gun count instead of recursing forever.
    /// </summary>
    void fireGun(int checkCnt)
    {
        // A gun fires only if its component has health left and its cooldown has ended. Otherwise
        // the next gun in turn is tried.
        if (componentScript[gunNum].getHealth() > 0 && gunTimers[gunNum])
        {
            // Create a new bullet from the current gun
            Vector3 pos = new Vector3(gunShipSide[gunNum].transform.position.x + bulletOffset * Mathf.Cos(Mathf.Deg2Rad * transform.eulerAngles.z),
                gunShipSide[gunNum].transform.position.y + bulletOffset * Mathf.Sin(Mathf.Deg2Rad * transform.eulerAngles.z), 
                gunShipSide[gunNum].transform.position.z);
            // The spawn point is pushed bulletOffset along the ship's z rotation. With 0.5 at 90
            // degrees, the bullet starts 0.5 above the gun.
            Instantiate(bullet, pos, gunShipSide[gunNum].transform.rotation);

            // Start timeout sequence
            StartCoroutine("gunTimer");
        }
        else
        {
            // Check if we've checked every gun
            if (checkCnt < componentScript.Length)
            {
                // Change the gun number
                incrementGunNum();

                // Call fireGun again, with a new check
                fireGun(checkCnt + 1);
            }
        }
    }

    IEnumerator gunTimer()
    {
        // Save the old gunNum as it will be changed
        int oldGunNum = gunNum;

        // Increment the gunNum immediately
        incrementGunNum();

        // Set gun timer to false, to prevent firing
        gunTimers[oldGunNum] = false;

        // Play the sound effect for the gun
        auds[oldGunNum].Play();

        // Animate the suspension
        for (int i = 1; i <= 4; ++i)
        {
            // spriteSeq needs at least five sprites. Index 0 is the rest frame, and 1 to 4 play
            // across the cooldown, each for fireTime / 4.
            spriteRenderers[oldGunNum].sprite = spriteSeq[i];
            yield return new WaitForSeconds(fireTime / 4);
        }

        // Reset for next application
        spriteRenderers[oldGunNum].sprite = spriteSeq[0];

        // Set gun timer to be usable again
        gunTimers[oldGunNum] = true;
        yield return null;
    }
  
    /// <summary>
    /// Wraps to 0 so gunNum stays a valid index into the per-gun arrays.
    /// </summary>
    void incrementGunNum()
    {
        // Change the gun number
        gunNum++;
        if (gunNum >= componentScript.Length)
        {
            gunNum = 0;
        }
    }
}
