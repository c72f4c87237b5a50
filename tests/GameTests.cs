/*
 * Drives the game scene with the start's text commands and checks the shooter, the round clock,
 * live shots and the saved score. Each test first writes the PlayerPrefs values that scene 2 reads
 * while it is built, then loads it, touches, waits and releases. Counters on the static round
 * events are attached after the load and detached before the asserts.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The game scene: PlayerDriver, GameManager, the weapons and their shots, as scene 2 builds it.</summary>
public class GameTests : GameTest
{
    [Fact]
    public void TheChosenWeaponRidesTheShooterAndTheFirstLowerTouchStartsTheClock()
    {
        // Choice 2 is the rifle, and its saved move level of 11 must reach the driver's moveSpeed
        // unchanged.
        PlayerPrefs.SetInt("weaponChoice", 2);
        PlayerPrefs.SetInt("RifleMoveValue", 11);
        Run("scene 2");
        Assert.NotNull(Driver.GetComponentInChildren<PlayerRifle>());
        Assert.Equal(11, Driver.moveSpeed);

        Run("wait 1");
        // The clock stays at its full 30 until a lower touch starts it. After that touch and one
        // waited second it reads between 28.9 and 29.
        Assert.Equal("30", Round.timeText.text);
        Run("touch 636 200");
        Run("wait 1");
        Assert.InRange(Round.timeLeft, 28.9f, 29f);
        Assert.Equal(Driver.transform.position.x, Driver.GetComponentInChildren<PlayerRifle>().transform.position.x);
    }

    [Fact]
    public void SeveralLowerFingersStartTheRoundOnce()
    {
        int starts = 0;
        PlayerDriver.gameTabStartEnabled count = () => starts++;
        Run("scene 2");
        PlayerDriver.OnTabToStart += count;
        Input.touches = new[]
        {
            new Touch { position = new Vector2(300, 200), phase = TouchPhase.Began },
            new Touch { position = new Vector2(700, 300), phase = TouchPhase.Began }
        };
        // Two frames with two lower fingers down must raise OnTabToStart just once.
        Engine.Frame(1f / 60f);
        Engine.Frame(1f / 60f);
        PlayerDriver.OnTabToStart -= count;
        Assert.Equal(1, starts);
    }

    [Fact]
    public void ALowerFingerPullsTheShooterSidewaysAndLiftingStopsItOnlyOnceItDrifts()
    {
        PlayerPrefs.SetInt("weaponChoice", 1);
        Run("scene 2");
        // A touch at y 1500 is in the upper part of the screen, so it gives no movement and no
        // shot, and the clock does not start.
        Run("touch 732 1500");
        Run("wait 0.5");
        Assert.Equal(0f, Driver.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(0, Program.Shots());
        Assert.Equal("30", Round.timeText.text);
        Run("release");

        Run("touch 732 200");
        // The pistol's base move level is 5, and the first lower touch sets exactly that as the
        // sideways speed. A second later the shooter is just short of x 1, so the speed cannot
        // have stayed at 5.
        Assert.Equal(5f, Driver.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(0f, Driver.GetComponent<Rigidbody2D>().velocity.y);
        Run("wait 1");
        Assert.InRange(Driver.transform.position.x, 0.95f, 1f);
        Run("release");
        // Lifting the finger leaves a small drift. Only the later touch at 540 and its release
        // bring the speed to zero.
        Assert.InRange(Driver.GetComponent<Rigidbody2D>().velocity.x, 0.01f, 0.1f);
        Run("touch 540 200");
        Run("release");
        Assert.Equal(0f, Driver.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Theory]
    [InlineData(0, "CrossbowReloadValue", 0.85f, 1.8f)]
    [InlineData(1, "PistolReloadValue", 0.65f, 1.4f)]
    [InlineData(2, "RifleReloadValue", 0.45f, 1f)]
    [InlineData(3, "DoubleBarrelReloadValue", 0.25f, 0.6f)]
    public void AHeldFingerFiresOncePerSavedReloadTimeAndShotsExpire(int weapon, string key, float reload, float hold)
    {
        // Crossbow case: a saved reload of 0.85 and a 1.8 s hold give shots at 0, 0.85 and 1.7 s,
        // and the next shot at 2.55 s falls outside the hold. So the count of 3 includes the shot
        // fired on the touch.
        PlayerPrefs.SetInt("weaponChoice", weapon);
        PlayerPrefs.SetFloat(key, reload);
        Run("scene 2");
        Run("touch 540 200");
        Assert.Equal(1, Program.Shots());
        Assert.Equal(3, ShotsFired(hold));
        Run("release");
        Run("wait 1");
        Assert.Equal(0, Program.Shots());
    }

    [Fact]
    public void TheMiniGunSpinsUpBeforeFiringAndSpinsDownAfterRelease()
    {
        PlayerPrefs.SetInt("weaponChoice", 4);
        Run("scene 2");
        Sounds();
        Run("touch 540 200");
        // The first spin-up lasts between 1.3 and 1.4 s before any shot appears.
        Assert.Equal("(sound: MiniGunStart)", Sounds().Trim());
        Assert.Equal(0, ShotsFired(1.3f));
        Assert.True(ShotsFired(0.1f) > 0);

        Run("release");
        Assert.Equal("(sound: MiniGunEnd)", Sounds().Trim());
        Run("wait 1");
        // On a touch one second after release, there is no shot and no sound for 1.4 to 1.5 s.
        // Then MiniGunStart plays, and no shot comes for a further 1.2 s.
        Run("touch 540 200");
        Assert.Equal(0, ShotsFired(1.4f));
        Assert.Equal("", Sounds());
        Assert.Equal(0, ShotsFired(0.1f));
        Assert.Equal("(sound: MiniGunStart)", Sounds().Trim());
        Assert.Equal(0, ShotsFired(1.2f));
        Assert.True(ShotsFired(0.2f) > 0);
    }

    [Theory]
    [InlineData(156, 1, 0)]
    [InlineData(348, 0, 5)]
    [InlineData(732, 0, 10)]
    [InlineData(924, 0, 15)]
    [InlineData(540, 0, 0)]
    public void ShotsScoreOnTargetsAddTimeOnPickupsAndFlyThroughOtherTags(int x, int score, int seconds)
    {
        // Choice 3, the double barrel, fires twice within the half second held.
        PlayerPrefs.SetInt("weaponChoice", 3);
        Run("scene 2");
        Run("touch " + x + " 200");
        Run("wait 0.5");
        Assert.Equal(2, Program.Shots());
        Run("release");
        Run("wait 1");

        Assert.Equal(score.ToString(), Round.scoreText.text);
        // The clock runs for 92 frames from the touch, the 90 waited frames plus two, and gains
        // the pickup's seconds. For x 924 that is 30 - 92/60 + 15 ≈ 43.47, and the 0.02 tolerance
        // is about one frame.
        Assert.InRange(Round.timeLeft - (30f - 92 / 60f + seconds), -0.02f, 0.02f);
    }

    [Theory]
    [InlineData(0, 4.5f)]
    [InlineData(1, 5f)]
    [InlineData(2, 5f)]
    [InlineData(3, 5f)]
    [InlineData(4, 5f)]
    public void ShotsVanishPastTheTopCutoff(int weapon, float cutoff)
    {
        Run("scene 2");
        // The public projectile field of each weapon script is read by reflection. One shot is
        // placed 0.2 below that weapon's cutoff, which is 4.5 for the crossbow and 5 for the rest.
        // It must still exist after 0.1 s and be gone by 0.25 s.
        MonoBehaviour gun = Driver.player[weapon].GetComponent<MonoBehaviour>();
        GameObject shot = (GameObject)gun.GetType().GetField("projectile").GetValue(gun);
        UnityEngine.Object.Instantiate(shot, new Vector3(0f, cutoff - 0.2f), Quaternion.identity);
        Run("wait 0.1");
        Assert.Equal(1, Program.Shots());
        Run("wait 0.15");
        Assert.Equal(0, Program.Shots());
    }

    [Fact]
    public void WhenTheClockRunsOutTheScoreIsSavedOnceAndTheShooterRests()
    {
        int overs = 0;
        GameManager.gameOver count = () => overs++;
        PlayerPrefs.SetInt("weaponChoice", 3);
        Run("scene 2");
        GameManager.OnGameOver += count;
        // x 156 is the target worth one point, as the score theory above shows.
        Run("touch 156 200");
        Run("wait 0.5");
        Run("release");
        // The extra second after the 30 must not raise OnGameOver a second time.
        Run("wait 30");
        Run("wait 1");
        GameManager.OnGameOver -= count;

        Assert.Equal(1, overs);
        Assert.True(Driver.CheckGameOverEnabled);
        Assert.Equal(1, PlayerPrefs.GetInt("ScoreCollected", 0));
        float x = Driver.transform.position.x;
        Run("touch 924 200");
        Run("wait 0.5");
        // Once the round is over, a lower touch neither moves the shooter nor fires.
        Assert.Equal(x, Driver.transform.position.x);
        Assert.Equal(0, Program.Shots());

        Run("scene 1");
        // The upgrades screen adds the saved score to coins that start at zero.
        Assert.Equal("1", Manager.CoinsCollectedText.text);
        Assert.Equal("+1", Manager.CoinsCollectedTextPlus.text);
    }
}
