/*
 * Runs enemy waves from two reusable pools of airships. enableSpawner(true) starts the first wave;
 * each wave coroutine reactivates the pool ships one by one at a spawn point with a fixed
 * velocity, then starts volley coroutines that make the ships fire in random order, and finally
 * calls pickSequence to start the next wave, so waves chain until the spawner is disabled. Which
 * waves can follow depends on the static difficulty held by gameManager. The enemyAirship scripts
 * are cached in Start in the same order as the ship arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemyAirshipManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] airships;
    [SerializeField]
    private GameObject[] airships2;
    [SerializeField]
    private GameObject[] spawnPoints;
    private enemyAirship[] airshipScripts;
    private enemyAirship[] airshipScripts2;
    /// <summary>
    /// Guards against starting the chain twice and stops pickSequence from starting new waves;
    /// clearing it lets a running wave finish.
    /// </summary>
    private bool canSpawn = false;

    // Start is called before the first frame update
    void Start()
    {
        airshipScripts = new enemyAirship[airships.Length];
        airshipScripts2 = new enemyAirship[airships2.Length];

        for (int i = 0; i < airships.Length; ++i)
        {
            airshipScripts[i] = airships[i].GetComponent<enemyAirship>();
            airshipScripts2[i] = airships2[i].GetComponent<enemyAirship>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void enableSpawner(bool status)
    {
        // A second enable starts no second chain of waves
        if (status == canSpawn) return;

        canSpawn = status;

        if(status)StartCoroutine("Seq1");
    }

    void pickSequence()
    {
        // No new wave starts once the spawner is disabled
        if (!canSpawn) return;

        int maxSeq = 6;

        // Random.value can be exactly 1, giving seqNum 6, which matches no branch and is re-rolled
        // like any refused pick.
        int seqNum = (int)(Random.value * maxSeq);

        // Allowed waves by difficulty: 1 gives Seq1 and Seq2, 2 gives Seq1 to Seq3, 3 gives Seq4
        // and Seq5, 4 gives Seq4 to Seq6; at difficulty 3 a roll of 0 is refused.
        if(seqNum == 0 && gameManager.difficulty <= 2)
        {
            StartCoroutine("Seq1");
        }
        else if (seqNum == 1 && gameManager.difficulty <= 2)
        {
            StartCoroutine("Seq2");
        }
        else if (seqNum == 2 && gameManager.difficulty == 2)
        {
            StartCoroutine("Seq3");
        }
        else if (seqNum == 3 && gameManager.difficulty > 2)
        {
            StartCoroutine("Seq4");
        }
        else if (seqNum == 4 && gameManager.difficulty > 2)
        {
            StartCoroutine("Seq5");
        }
        else if (seqNum == 5 && gameManager.difficulty > 3)
        {
            StartCoroutine("Seq6");
        }
        else
        {
            // Refused rolls re-roll by recursion; every difficulty value allows at least one wave,
            // since values up to 2 allow Seq1 and higher ones allow Seq4.
            pickSequence();
        }
    }

    IEnumerator Seq1() // Seq1 from the first airship spawnpoint
    {
        for (int i = 0; i < airships.Length; ++i)
        {
            // Reactivating reuses ships that enemyAirship deactivated when shot, and moving them
            // to the spawn point resets their position.
            airships[i].SetActive(true);

            airships[i].transform.position = spawnPoints[0].transform.position;

            Rigidbody2D shipBody = airships[i].GetComponent<Rigidbody2D>();
            // Velocity uses the manager's own up axis at 2 units per second; the second pool uses
            // the negative to travel the opposite way.
            shipBody.velocity = transform.up * 2;

            yield return new WaitForSeconds(1);
        }

        for(int i = 0; i < 3; ++i)
        {
            StartCoroutine("FireEachShip");
            // Three volleys two seconds apart, each started without waiting for the previous one
            // to finish.
            yield return new WaitForSeconds(2);
        }

        // Starting the next wave from inside this one is what chains waves; pickSequence returns
        // without starting one once disabled.
        pickSequence();

        yield return null;
    }

    IEnumerator Seq2() // Seq2 from the second airship spawnpoint
    {
        for (int i = 0; i < airships.Length; ++i)
        {
            airships2[i].SetActive(true);

            airships2[i].transform.position = spawnPoints[1].transform.position;

            Rigidbody2D shipBody = airships2[i].GetComponent<Rigidbody2D>();
            shipBody.velocity = transform.up * -2;

            yield return new WaitForSeconds(1);
        }

        for (int i = 0; i < 3; ++i)
        {
            StartCoroutine("FireEachShip2");
            yield return new WaitForSeconds(2);
        }

        pickSequence();

        yield return null;
    }

    IEnumerator Seq3() // Seq3 from both sides
    {
        // Both pools enter together, one ship from each side per second.
        for (int i = 0; i < airships.Length; ++i)
        {
            airships[i].SetActive(true);
            airships[i].transform.position = spawnPoints[0].transform.position;
            Rigidbody2D shipBody = airships[i].GetComponent<Rigidbody2D>();
            shipBody.velocity = transform.up * 2;

            airships2[i].SetActive(true);
            airships2[i].transform.position = spawnPoints[1].transform.position;
            shipBody = airships2[i].GetComponent<Rigidbody2D>();
            shipBody.velocity = transform.up * -2;

            yield return new WaitForSeconds(1);
        }

        for (int i = 0; i < 3; ++i)
        {
            StartCoroutine("FireEachShip");
            StartCoroutine("FireEachShip2");
            yield return new WaitForSeconds(2);
        }

        pickSequence();

        yield return null;
    }

    IEnumerator Seq4() // Seq1 from the first airship spawnpoint (faster)
    {
        // Seq4 to Seq6 enter ships at 3 units per second with half-second gaps and fire volleys
        // every second.
        for (int i = 0; i < airships.Length; ++i)
        {
            airships[i].SetActive(true);

            airships[i].transform.position = spawnPoints[0].transform.position;

            Rigidbody2D shipBody = airships[i].GetComponent<Rigidbody2D>();
            shipBody.velocity = transform.up * 3;

            yield return new WaitForSeconds(0.5f);
        }

        for (int i = 0; i < 5; ++i)
        {
            StartCoroutine("FireEachShip");
            yield return new WaitForSeconds(1);
        }

        pickSequence();

        yield return null;
    }

    IEnumerator Seq5() // Seq2 from the second airship spawnpoint
    {
        for (int i = 0; i < airships.Length; ++i)
        {
            airships2[i].SetActive(true);

            airships2[i].transform.position = spawnPoints[1].transform.position;

            Rigidbody2D shipBody = airships2[i].GetComponent<Rigidbody2D>();
            shipBody.velocity = transform.up * -3;

            yield return new WaitForSeconds(0.5f);
        }

        for (int i = 0; i < 5; ++i)
        {
            StartCoroutine("FireEachShip2");
            yield return new WaitForSeconds(1);
        }

        pickSequence();

        yield return null;
    }

    IEnumerator Seq6() // Seq3 from both sides (even faster)
    {
        for (int i = 0; i < airships.Length; ++i)
        {
            airships[i].SetActive(true);
            airships[i].transform.position = spawnPoints[0].transform.position;
            Rigidbody2D shipBody = airships[i].GetComponent<Rigidbody2D>();
            shipBody.velocity = transform.up * 3;

            airships2[i].SetActive(true);
            airships2[i].transform.position = spawnPoints[1].transform.position;
            shipBody = airships2[i].GetComponent<Rigidbody2D>();
            shipBody.velocity = transform.up * -3;

            yield return new WaitForSeconds(0.5f);
        }

        for (int i = 0; i < 3; ++i)
        {
            // Both sides fire every second, so volleys overlap, since each takes 0.2 s per ship.
            StartCoroutine("FireEachShip");
            StartCoroutine("FireEachShip2");
            yield return new WaitForSeconds(1);
        }

        pickSequence();

        yield return null;
    }

    IEnumerator FireEachShip()
    {
        // Tracks which ships have already fired in this volley, so each fires once.
        bool[] shipFired = new bool[airships.Length];

        for (int i = 0; i < shipFired.Length; i++)
        {
            shipFired[i] = false;
        }

        // Shot-down ships stay in the draw; their fireLeftGun call does nothing while inactive, so
        // the volley still waits 0.2 s for each pool slot.
        for (int i = 0; i < airships.Length; i++)
        {
            int randNum = 0;
            // Draws an index until it is below the length and not yet used; with n ships the outer
            // loop runs n times, so every ship is chosen once in random order.
            do
            {
                // Random gun for each airship
                randNum = (int)(Random.value * airships.Length);
            } while (randNum == airships.Length || shipFired[randNum]);

            // Fire the Gun
            airshipScripts[randNum].fireLeftGun();

            shipFired[randNum] = true;
       
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Same volley logic over the second pool, firing through airshipScripts2.
    /// </summary>
    IEnumerator FireEachShip2()
    {
        bool[] shipFired = new bool[airships2.Length];

        for (int i = 0; i < shipFired.Length; i++)
        {
            shipFired[i] = false;
        }

        for (int i = 0; i < airships.Length; i++)
        {
            int randNum = 0;
            do
            {
                // Random gun for each airship
                randNum = (int)(Random.value * airships.Length);
            } while (randNum == airships.Length || shipFired[randNum]);

            // Fire the Gun
            airshipScripts2[randNum].fireLeftGun();

            shipFired[randNum] = true;
       
            yield return new WaitForSeconds(0.2f);
        }
    }
}
