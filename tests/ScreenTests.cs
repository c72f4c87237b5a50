/*
 * Exercises the menu and upgrades screen: each test seeds PlayerPrefs, loads scene 1 or 0, clicks
 * buttons by name, and checks labels, icon colours, unlock covers and saved values. The theories
 * each take one weapon's row of Ladders. Label joins the weapon name with Move, MoveButton, Reload
 * or ReloadButton to reach that weapon's Text field on SelectWeaponManager. Loading scene 1 again
 * reopens the screen, so it rereads what was saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu and upgrades screen, SelectWeaponManager, as scenes 0 and 1 build it.</summary>
public class ScreenTests : GameTest
{
    [Fact]
    public void OpeningAddsTheLastScoreAndRestoresChoiceUnlocksAndLevels()
    {
        // Opening adds the saved score to the coins, 100 + 30 = 130, saves the sum and resets the
        // score to 0.
        PlayerPrefs.SetInt("CoinsCollected", 100);
        PlayerPrefs.SetInt("ScoreCollected", 30);
        PlayerPrefs.SetInt("weaponChoice", 2);
        PlayerPrefs.SetInt("PistolUnlocked", 1);
        PlayerPrefs.SetInt("CrossbowMoveValue", 5);
        Run("scene 1");

        Assert.Equal("130", Manager.CoinsCollectedText.text);
        Assert.Equal(130, PlayerPrefs.GetInt("CoinsCollected", 0));
        // The -1 default tells a stored zero apart from a missing key.
        Assert.Equal(0, PlayerPrefs.GetInt("ScoreCollected", -1));
        Assert.True(Manager.CoinsCollectedTextPlus.gameObject.activeSelf);
        Assert.Equal("+30", Manager.CoinsCollectedTextPlus.text);
        // Choice 2 shows the rifle sprite and turns its icon white while the others stay red.
        Assert.Equal("rifle", Manager.switchWeapon.sprite.name);
        Assert.Equal(Color.white, Manager.rifleImg.color);
        Assert.Equal(Color.red, Manager.CrossbowImg.color);
        Assert.Equal(Color.red, Manager.miniGunImg.color);
        // Cover 0 belongs to the pistol and is hidden by PistolUnlocked, while cover 1 stays up.
        Assert.False(Manager.unlockWeapon[0].activeSelf);
        Assert.True(Manager.unlockWeapon[1].activeSelf);
        // Crossbow move starts at level 2, so a saved 5 is three steps up: MAX, a price of 0 and a
        // disabled button.
        Assert.Equal("MAX", Manager.crossbowMove.text);
        Assert.Equal("0", Manager.crossbowMoveButton.text);
        Assert.False(Manager.crossbowMoveButton.GetComponentInParent<Button>().interactable);

        Run("wait 3");
        Assert.False(Manager.CoinsCollectedTextPlus.gameObject.activeSelf);
    }

    [Fact]
    public void ChoosingAWeaponSavesItAndSwitchesSpriteAndIcons()
    {
        Run("scene 1");
        Run("click WeaponChoiceToDoubleBarrel");

        Assert.Equal(3, PlayerPrefs.GetInt("weaponChoice", 0));
        Assert.Equal("double barrel", Manager.switchWeapon.sprite.name);
        Assert.Equal(Color.white, Manager.doubleBarrelImg.color);
        Assert.Equal(Color.red, Manager.CrossbowImg.color);
    }

    [Theory]
    [MemberData(nameof(Ladders))]
    public void MoveUpgradesStepThroughTheirPricesToMax(string weapon, int[] prices, int baseLevel, float[] reloads)
    {
        // The coins equal the three prices added together, for the crossbow 50 + 100 + 150 = 300.
        // So every step can be bought, and the last one leaves exactly 0.
        PlayerPrefs.SetInt("CoinsCollected", prices[0] + prices[1] + prices[2]);
        Run("scene 1");
        Sounds();
        string[] levels = { "2/4", "3/4", "MAX" };
        string[] nextPrices = { prices[1].ToString(), prices[2].ToString(), "0" };
        for (int step = 0; step < 3; step++)
        {
            Run("click upgrade" + weapon + "MoveSpeed");
            Assert.Equal(levels[step], Label(weapon + "Move").text);
            Assert.Equal(nextPrices[step], Label(weapon + "MoveButton").text);
            Assert.Equal(baseLevel + step + 1, PlayerPrefs.GetInt(weapon + "MoveValue", 0));
        }
        Assert.False(Label(weapon + "MoveButton").GetComponentInParent<Button>().interactable);
        Assert.Equal("0", Manager.CoinsCollectedText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("CoinsCollected", -1));
        // Splitting the log on the sound and taking one from the number of pieces counts the Buy
        // sounds played.
        Assert.Equal(3, Sounds().Split("(sound: Buy)").Length - 1);
    }

    [Theory]
    [MemberData(nameof(Ladders))]
    public void ReloadUpgradesStepThroughTheirTimesToMax(string weapon, int[] prices, int baseLevel, float[] reloads)
    {
        PlayerPrefs.SetInt("CoinsCollected", prices[0] + prices[1] + prices[2]);
        Run("scene 1");
        string[] levels = { "2/4", "3/4", "MAX" };
        for (int step = 0; step < 3; step++)
        {
            Run("click upgrade" + weapon + "ReloadSpeed");
            Assert.Equal(levels[step], Label(weapon + "Reload").text);
            // Each step saves the next reload time, for the crossbow 0.95, then 0.9, then 0.85.
            // Exact float equality holds because SetFloat writes round-trip text.
            Assert.Equal(reloads[step + 1], PlayerPrefs.GetFloat(weapon + "ReloadValue", 0f));
        }
        Assert.Equal("0", Label(weapon + "ReloadButton").text);
        Assert.False(Label(weapon + "ReloadButton").GetComponentInParent<Button>().interactable);
        Assert.Equal(0, PlayerPrefs.GetInt("CoinsCollected", -1));
        // Defaulting to the base level lets this pass whether the move value is missing or stored
        // at base, but it fails if a reload purchase changed it.
        Assert.Equal(baseLevel, PlayerPrefs.GetInt(weapon + "MoveValue", baseLevel));
    }

    [Theory]
    [MemberData(nameof(Ladders))]
    public void TooFewCoinsBuyNothingAndFlashTheNoMoneyPanel(string weapon, int[] prices, int baseLevel, float[] reloads)
    {
        // The coins cover the first move step but fall one short of the second. For the pistol
        // that is 200 + 300 - 1 = 499, which leaves 299 against a price of 300.
        PlayerPrefs.SetInt("CoinsCollected", prices[0] + prices[1] - 1);
        Run("scene 1");
        Run("click upgrade" + weapon + "MoveSpeed");
        Sounds();
        Run("click upgrade" + weapon + "MoveSpeed");

        // The refused click plays NoMoney and shows the panel for under a second. It changes
        // neither the level, the coins nor the saved move value.
        Assert.Equal("(sound: NoMoney)", Sounds().Trim());
        Assert.True(Manager.noMoneyPanel.gameObject.activeSelf);
        Assert.Equal("2/4", Label(weapon + "Move").text);
        Assert.Equal(prices[1] - 1, PlayerPrefs.GetInt("CoinsCollected", 0));
        Assert.Equal(baseLevel + 1, PlayerPrefs.GetInt(weapon + "MoveValue", 0));
        Run("wait 1");
        Assert.False(Manager.noMoneyPanel.gameObject.activeSelf);

        PlayerPrefs.SetInt("CoinsCollected", prices[0] - 1);
        Run("scene 1");
        Run("click upgrade" + weapon + "ReloadSpeed");
        Assert.True(Manager.noMoneyPanel.gameObject.activeSelf);
        Assert.Equal("1/4", Label(weapon + "Reload").text);
        Assert.Equal((prices[0] - 1).ToString(), Manager.CoinsCollectedText.text);
        // The 0f default shows that the screen itself saved the base reload time, since nothing
        // above stored this key.
        Assert.Equal(reloads[0], PlayerPrefs.GetFloat(weapon + "ReloadValue", 0f));
    }

    [Theory]
    [MemberData(nameof(Ladders))]
    public void SavedLevelsRestoreTheLabelsOnOpening(string weapon, int[] prices, int baseLevel, float[] reloads)
    {
        string[] levels = { "1/4", "2/4", "3/4", "MAX" };
        string[] nextPrices = { prices[0].ToString(), prices[1].ToString(), prices[2].ToString(), "0" };
        for (int step = 1; step < 4; step++)
        {
            // Move and reload are set at mirrored levels, so one opening checks both. Step 1 puts
            // move at 2/4 costing prices[1] and reload at MAX costing 0, and step 3 gives move MAX
            // and reload 2/4.
            PlayerPrefs.SetInt(weapon + "MoveValue", baseLevel + step);
            PlayerPrefs.SetFloat(weapon + "ReloadValue", reloads[4 - step]);
            Run("scene 1");
            Assert.Equal(levels[step], Label(weapon + "Move").text);
            Assert.Equal(nextPrices[step], Label(weapon + "MoveButton").text);
            Assert.Equal(levels[4 - step], Label(weapon + "Reload").text);
            Assert.Equal(nextPrices[4 - step], Label(weapon + "ReloadButton").text);
            // The move button is disabled only at step 3, when move is at MAX.
            Assert.Equal(step == 3, !Label(weapon + "MoveButton").GetComponentInParent<Button>().interactable);
        }
        // With no score saved, the "+" label stays hidden.
        Assert.False(Manager.CoinsCollectedTextPlus.gameObject.activeSelf);
    }

    [Fact]
    public void WeaponsUnlockInOrderAtTheirPrices()
    {
        // 37000 coins buy all four unlocks in order and end at 0, so the four prices add up to
        // exactly 37000.
        PlayerPrefs.SetInt("CoinsCollected", 37000);
        Run("scene 1");
        Run("click unlockPistolButton");
        Run("click unlockRifleButton");
        Run("click unlockDoubleBarrelButton");
        Run("click unlockMiniGunButton");

        Assert.All(Manager.unlockWeapon, cover => Assert.False(cover.activeSelf));
        Assert.Equal(1, PlayerPrefs.GetInt("PistolUnlocked", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("RifleUnlocked", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("DoubleBarrelUnlocked", 0));
        // The mini gun's key starts with a lower-case m, unlike the others.
        Assert.Equal(1, PlayerPrefs.GetInt("miniGunUnlocked", 0));
        Assert.Equal("0", Manager.CoinsCollectedText.text);
        // Reopening restores the hidden covers from the saved flags.
        Run("scene 1");
        Assert.All(Manager.unlockWeapon, cover => Assert.False(cover.activeSelf));
    }

    [Fact]
    public void AnUnlockNeedsThePreviousWeaponAndItsPrice()
    {
        // 1999 is one coin short of the pistol's price.
        PlayerPrefs.SetInt("CoinsCollected", 1999);
        Run("scene 1");
        Run("click unlockPistolButton");
        Assert.True(Manager.unlockWeapon[0].activeSelf);

        PlayerPrefs.SetInt("CoinsCollected", 100000);
        Run("scene 1");
        Sounds();
        // With coins to spare, each later weapon is still refused with NoMoney while the weapon
        // before it is locked.
        Run("click unlockRifleButton");
        Run("click unlockDoubleBarrelButton");
        Run("click unlockMiniGunButton");
        Assert.Equal(3, Sounds().Split("(sound: NoMoney)").Length - 1);
        Run("click unlockPistolButton");
        // The pistol costs 100000 - 98000 = 2000. The double barrel is still refused because the
        // rifle stays locked.
        Run("click unlockDoubleBarrelButton");

        Assert.False(Manager.unlockWeapon[0].activeSelf);
        Assert.True(Manager.unlockWeapon[1].activeSelf);
        Assert.True(Manager.unlockWeapon[2].activeSelf);
        Assert.True(Manager.unlockWeapon[3].activeSelf);
        Assert.Equal(98000, PlayerPrefs.GetInt("CoinsCollected", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("DoubleBarrelUnlocked", 0));
    }

    [Theory]
    [InlineData("SceneMenu", 0)]
    [InlineData("SceneUpgrades", 1)]
    [InlineData("SceneGame", 2)]
    public void NavigationButtonsLoadTheirScenesWithAClick(string button, int scene)
    {
        // 1 - scene % 2 opens the other screen first: scene 1 for the menu and game buttons, and
        // scene 0 for the upgrades button.
        Run("scene " + (1 - scene % 2));
        Sounds();
        Run("click " + button);

        Assert.Equal(scene, SceneManager.GetActiveScene().buildIndex);
        // Each navigation click plays one ButtonClicks sound.
        Assert.Equal("(sound: ButtonClicks)", Sounds().Trim());
    }
}
