/*
 * Runs the game flow: the first key press enables the repairman, airship movement and enemy
 * spawner, starts music and hides the start text; a hull with no health disables them again and
 * fades in the game-over screen. Score and difficulty are static so other scripts add points and
 * read the difficulty directly, and Update raises difficulty as the score grows.
 */
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class gameManager : MonoBehaviour
{
    [SerializeField]
    private repairmanMovement repairman;
    [SerializeField]
    private airshipMovement airship;
    [SerializeField]
    private enemyAirshipManager enemyManager;
    [SerializeField]
    private shipComponent hull;
    [SerializeField]
    private Text[] startingText;
    [SerializeField]
    private Text gameOverText;
    [SerializeField]
    private Image gameOverImage;
    [SerializeField]
    private Text scoreText;
    public static int score = 0;
    public static int difficulty = 1;
    private AudioSource music;
    private bool gameStart = false;
    private bool gameEnd = false;

    // Start is called before the first frame update
    void Start()
    {
        music = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // gameEnd makes EndGame run only once.
        if(hull.getHealth() == 0 && !gameEnd)
        {
            EndGame();
        } else if (!gameStart && Input.anyKey)
        {
            StartGame();
        }

        scoreText.text = "SCORE: " + score;

        // Switch to another difficulty if the player passes a score threshold
        if (score > 500)
        {
            // Checks run in ascending order so the highest passed threshold wins: score 1200 sets
            // 2 then 3; nothing here lowers difficulty.
            difficulty = 2;
        }
        if (score > 1000)
        {
            difficulty = 3;
        }
        if (score > 2000)
        {
            difficulty = 4;
        }
    }

    void StartGame()
    {
        gameStart = true;
        repairman.enableMovement(true);
        airship.enableMovement(true);
        enemyManager.enableSpawner(true);

        music.Play();

        // Remove starting text
        foreach(Text startText in startingText)
        {
            startText.gameObject.SetActive(false);
        }

        // Start Score Sequence
        StartCoroutine("TimeScore");
    }

    void EndGame()
    {
        gameEnd = true;
        repairman.enableMovement(false);
        airship.enableMovement(false);
        enemyManager.enableSpawner(false);
        StartCoroutine("GameOverSeq");
    }

    IEnumerator TimeScore()
    {
        // Each run waits a second, adds a point and restarts itself, so survival earns one point
        // per second until the game ends.
        yield return new WaitForSeconds(1);

        if(!gameEnd)
        {
            score++;
            StartCoroutine("TimeScore");
        }
    }

    IEnumerator GameOverSeq()
    {
        gameOverImage.gameObject.SetActive(true);
        gameOverText.gameObject.SetActive(true);

        gameOverImage.color = new Color(1f, 0f, 0f, 0f);
        gameOverText.color = new Color(1f, 0f, 0f, 0f);

        // Over 30 steps of 0.1 s the image alpha rises 0.2 per step, reaching 1 after five steps,
        // while the text takes the full 3 seconds to reach 1.
        for (int i = 0; i < 30; ++i)
        {
            gameOverImage.color = new Color(1f, 0f, 0f, gameOverImage.color.a + 0.2f);
            gameOverText.color = new Color(1f, 0f, 0f, gameOverText.color.a + (0.2f/6f));
            yield return new WaitForSeconds(0.1f);
        }

        yield return null;
    }
}
