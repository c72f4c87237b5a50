using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the round: the first touch starts the clock, hits add to the score and pickups add seconds.
/// When the clock reaches 0 the score is saved for the upgrades screen and the game is over.
/// </summary>
public class GameManager : MonoBehaviour
{
    public Text scoreText;
    public Text timeText;
    public float timeLeft = 30f;
    private int score = 0;
    private bool roundStarted = false;
    private bool roundEnded = false;

    public delegate void gameOver();//the clock ran out, the round is over
    public static event gameOver OnGameOver;

    void OnEnable()
    {
        PlayerDriver.OnTabToStart += startRound;
        ProjectileArrow.OnHitAction += addScore;
        ProjectileArrow.OnPlus5Sec += plus5Sec;
        ProjectileArrow.OnPlus10Sec += plus10Sec;
        ProjectileArrow.OnPlus15Sec += plus15Sec;
        ProjectilePistol.OnHitAction += addScore;
        ProjectilePistol.OnPlus5Sec += plus5Sec;
        ProjectilePistol.OnPlus10Sec += plus10Sec;
        ProjectilePistol.OnPlus15Sec += plus15Sec;
        ProjectileRifle.OnHitAction += addScore;
        ProjectileRifle.OnPlus5Sec += plus5Sec;
        ProjectileRifle.OnPlus10Sec += plus10Sec;
        ProjectileRifle.OnPlus15Sec += plus15Sec;
        ProjectileDoubleBarrel.OnHitAction += addScore;
        ProjectileDoubleBarrel.OnPlus5Sec += plus5Sec;
        ProjectileDoubleBarrel.OnPlus10Sec += plus10Sec;
        ProjectileDoubleBarrel.OnPlus15Sec += plus15Sec;
        ProjectileMiniGun.OnHitAction += addScore;
        ProjectileMiniGun.OnPlus5Sec += plus5Sec;
        ProjectileMiniGun.OnPlus10Sec += plus10Sec;
        ProjectileMiniGun.OnPlus15Sec += plus15Sec;
    }

    void OnDisable()
    {
        PlayerDriver.OnTabToStart -= startRound;
        ProjectileArrow.OnHitAction -= addScore;
        ProjectileArrow.OnPlus5Sec -= plus5Sec;
        ProjectileArrow.OnPlus10Sec -= plus10Sec;
        ProjectileArrow.OnPlus15Sec -= plus15Sec;
        ProjectilePistol.OnHitAction -= addScore;
        ProjectilePistol.OnPlus5Sec -= plus5Sec;
        ProjectilePistol.OnPlus10Sec -= plus10Sec;
        ProjectilePistol.OnPlus15Sec -= plus15Sec;
        ProjectileRifle.OnHitAction -= addScore;
        ProjectileRifle.OnPlus5Sec -= plus5Sec;
        ProjectileRifle.OnPlus10Sec -= plus10Sec;
        ProjectileRifle.OnPlus15Sec -= plus15Sec;
        ProjectileDoubleBarrel.OnHitAction -= addScore;
        ProjectileDoubleBarrel.OnPlus5Sec -= plus5Sec;
        ProjectileDoubleBarrel.OnPlus10Sec -= plus10Sec;
        ProjectileDoubleBarrel.OnPlus15Sec -= plus15Sec;
        ProjectileMiniGun.OnHitAction -= addScore;
        ProjectileMiniGun.OnPlus5Sec -= plus5Sec;
        ProjectileMiniGun.OnPlus10Sec -= plus10Sec;
        ProjectileMiniGun.OnPlus15Sec -= plus15Sec;
    }

    // Update is called once per frame
    void Update()
    {
        // The clock runs only after the first touch, and the round ends once.
        if (roundStarted == true && roundEnded == false)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                timeLeft = 0;
                roundEnded = true;
                // The upgrades screen adds this to the coins the next time it opens.
                PlayerPrefs.SetInt("ScoreCollected", score);
                if (OnGameOver != null) { OnGameOver(); }
            }
        }
        scoreText.text = score.ToString();
        timeText.text = ((int)timeLeft).ToString();
    }

    void startRound()
    {
        roundStarted = true;
    }

    void addScore()
    {
        score = score + 1;
    }

    void plus5Sec()
    {
        timeLeft = timeLeft + 5;
    }

    void plus10Sec()
    {
        timeLeft = timeLeft + 10;
    }

    void plus15Sec()
    {
        timeLeft = timeLeft + 15;
    }
}
