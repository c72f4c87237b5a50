/*
 * Runs a weapon selection and upgrade screen whose state lives entirely in PlayerPrefs. Start
 * folds the previous run's ScoreCollected into the CoinsCollected balance. It then restores the
 * chosen weapon, the unlock overlays and every upgrade level, and sets each label and price to
 * match. Button handlers change that state: the WeaponChoiceTo methods store a selection index,
 * the upgrade methods step one weapon stat through four levels at rising prices, and the unlock
 * methods buy weapons in a fixed chain. Each purchase updates the in-memory balance, its on-screen
 * text and PlayerPrefs together, and a refused purchase plays a sound and flashes noMoneyPanel
 * through NoMoneyToBuy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The public methods take no arguments and act on UI elements, so they can be bound as button
/// callbacks. They rely on Start having loaded CoinsCollected and the level fields, because they
/// never reread those keys.
/// </summary>
public class SelectWeaponManager : MonoBehaviour
{
    /// <summary>
    /// Image whose sprite shows the selected weapon. It is set from weaponChoice at the index
    /// stored under the weaponChoice key.
    /// </summary>
    public Image switchWeapon;
    /// <summary>
    /// Panel that NoMoneyToBuy shows for one second whenever a purchase or unlock is refused.
    /// </summary>
    public Image noMoneyPanel;
    /// <summary>
    /// Sprites indexed by the selection number, matching the WeaponChoiceTo methods: 0 crossbow, 1
    /// pistol, 2 rifle, 3 double barrel, 4 mini gun. The array therefore needs at least five
    /// entries.
    /// </summary>
    public Sprite[] weaponChoice;
    /// <summary>
    /// Each weapon has a Move pair and a Reload pair of labels. The plain Text shows the level as
    /// 2/4, 3/4 or MAX, and the Button Text shows the price of the next level, or 0 once maxed. The
    /// Button component is looked up on the price text's object or one of its parents.
    /// </summary>
    public Text crossbowMove;
    public Text crossbowMoveButton;
    public Text crossbowReload;
    public Text crossbowReloadButton;
    public Text pistolMove;
    public Text pistolMoveButton;
    public Text pistolReload;
    public Text pistolReloadButton;
    public Text rifleMove;
    public Text rifleMoveButton;
    public Text rifleReload;
    public Text rifleReloadButton;
    public Text doubleBarrelMove;
    public Text doubleBarrelMoveButton;
    public Text doubleBarrelReload;
    public Text doubleBarrelReloadButton;
    public Text miniGunMove;
    public Text miniGunMoveButton;
    public Text miniGunReload;
    public Text miniGunReloadButton;
    /// <summary>
    /// Displays CoinsCollected. Every purchase path rewrites it right after subtracting the cost.
    /// </summary>
    public Text CoinsCollectedText;
    /// <summary>
    /// Spendable balance held in memory. It is the working value during the scene and is copied to
    /// the CoinsCollected key after each change.
    /// </summary>
    private int CoinsCollected;
    /// <summary>
    /// Shows the coins earned in the last run as +N for three seconds when the scene opens.
    /// </summary>
    public Text CoinsCollectedTextPlus;
    /// <summary>
    /// Amount read from ScoreCollected before that key is cleared, kept so the fade coroutine can
    /// still print it.
    /// </summary>
    private int ScoreCollectedPlus;
    /// <summary>
    /// Index of the selected weapon. It is always refreshed from PlayerPrefs right after being
    /// written.
    /// </summary>
    private int weaponChoiceNumber;
    /// <summary>
    /// Move levels are integers, each weapon in its own band: crossbow 2 to 5, pistol 5 to 8, rifle
    /// 9 to 12, double barrel 13 to 16, mini gun 17 to 20. Start replaces these initializers with
    /// PlayerPrefs reads whose defaults are the lowest value of each band.
    /// </summary>
    private int crossbowMoveValue = 1;
    /// <summary>
    /// Reload values fall by 0.05 per level from each weapon's default: crossbow 1 to 0.85, pistol
    /// 0.8 to 0.65, rifle 0.6 to 0.45, double barrel 0.4 to 0.25, mini gun 0.2 to 0.05. Start
    /// likewise overwrites these initializers.
    /// </summary>
    private float crossbowReloadValue = 1f;
    private int pistolMoveValue = 1;
    private float pistolReloadValue = 1f;
    private int rifleMoveValue = 1;
    private float rifleReloadValue = 1f;
    private int doubleBarrelMoveValue = 1;
    private float doubleBarrelReloadValue = 1f;
    private int miniGunMoveValue = 1;
    private float miniGunReloadValue = 1f;
    /// <summary>
    /// Selection icons. The chosen weapon's icon is tinted ImgWhiteColor and the other four get
    /// ImgRedColor.
    /// </summary>
    public Image CrossbowImg;
    public Image pistolImg;
    public Image rifleImg;
    public Image doubleBarrelImg;
    public Image miniGunImg;
    public Color ImgRedColor;
    public Color ImgWhiteColor;
    /// <summary>
    /// Overlay objects covering locked weapons, in unlock order: 0 pistol, 1 rifle, 2 double
    /// barrel, 3 mini gun. The crossbow has no entry, so it never has an overlay. Deactivating an
    /// entry reveals its weapon.
    /// </summary>
    public GameObject[] unlockWeapon;
    /// <summary>
    /// Unlock flags mirror PlayerPrefs keys and count as unlocked only when equal to 1. The rifle,
    /// double barrel and mini gun unlocks each test the flag of the weapon before them.
    /// </summary>
    private int pistolUnlocked;
    private int rifleUnlocked;
    private int doubleBarrelUnlocked;
    private int miniGunUnlocked;

    // Start is called before the first frame update
    void Start()
    {
        // Adds the previous run's ScoreCollected to the saved balance. For example, 120 saved plus
        // 30 earned gives 150 to spend and display.
        CoinsCollected = PlayerPrefs.GetInt("CoinsCollected", 0) + PlayerPrefs.GetInt("ScoreCollected", 0);
        // Reading the same key again keeps the earned amount apart for the +N popup. This read
        // must happen before the key is reset below.
        ScoreCollectedPlus = PlayerPrefs.GetInt("ScoreCollected", 0);
        // Nothing is shown when the last run earned nothing, or when the scene is reopened after
        // the score was already merged and cleared.
        if (ScoreCollectedPlus > 0)
        {
            StartCoroutine(FadeCoinsCollectedTextPlus());
        }

        // Save your score from this Game + PlayerPrefs value before it
        PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        // Reset Score collected to 0
        PlayerPrefs.SetInt("ScoreCollected", 0);

        // Restores the saved selection. When none was stored it defaults to 0, the crossbow.
        weaponChoiceNumber = PlayerPrefs.GetInt("weaponChoice", 0);
        // The index goes straight into weaponChoice, so the stored value must lie within that
        // array's bounds.
        switchWeapon.GetComponent<Image>().sprite = weaponChoice[weaponChoiceNumber];
        // Same tinting as the WeaponChoiceTo methods. A value outside 0 to 4 matches no branch and
        // leaves the icon colors as the scene has them.
        if (weaponChoiceNumber == 0)
        {
            CrossbowImg.color = ImgWhiteColor;
            pistolImg.color = ImgRedColor;
            rifleImg.color = ImgRedColor;
            doubleBarrelImg.color = ImgRedColor;
            miniGunImg.color = ImgRedColor;
        }
        else if (weaponChoiceNumber == 1)
        {
            pistolImg.color = ImgWhiteColor;
            CrossbowImg.color = ImgRedColor;
            rifleImg.color = ImgRedColor;
            doubleBarrelImg.color = ImgRedColor;
            miniGunImg.color = ImgRedColor;
        }
        else if (weaponChoiceNumber == 2)
        {
            rifleImg.color = ImgWhiteColor;
            CrossbowImg.color = ImgRedColor;
            pistolImg.color = ImgRedColor;
            doubleBarrelImg.color = ImgRedColor;
            miniGunImg.color = ImgRedColor;
        }
        else if (weaponChoiceNumber == 3)
        {
            doubleBarrelImg.color = ImgWhiteColor;
            CrossbowImg.color = ImgRedColor;
            pistolImg.color = ImgRedColor;
            rifleImg.color = ImgRedColor;
            miniGunImg.color = ImgRedColor;
        }
        else if (weaponChoiceNumber == 4)
        {
            miniGunImg.color = ImgWhiteColor;
            CrossbowImg.color = ImgRedColor;
            pistolImg.color = ImgRedColor;
            rifleImg.color = ImgRedColor;
            doubleBarrelImg.color = ImgRedColor;
        }

        // Set only after the merge, so the label already includes the last run's earnings.
        CoinsCollectedText.text = CoinsCollected.ToString();

        // Unlock states are reread from PlayerPrefs so that unlocks bought on an earlier visit
        // persist. A missing key counts as locked.
        pistolUnlocked = PlayerPrefs.GetInt("PistolUnlocked", 0);
        rifleUnlocked = PlayerPrefs.GetInt("RifleUnlocked", 0);
        doubleBarrelUnlocked = PlayerPrefs.GetInt("DoubleBarrelUnlocked", 0);
        // This key starts with a lowercase m. unlockMiniGunButton writes the same spelling, so the
        // two must change together.
        miniGunUnlocked = PlayerPrefs.GetInt("miniGunUnlocked", 0);
        // An unlocked weapon's overlay is hidden. A locked weapon's overlay keeps whatever active
        // state the scene gives it.
        if (pistolUnlocked == 1)
        {
            unlockWeapon[0].SetActive(false);
        }
        if (rifleUnlocked == 1)
        {
            unlockWeapon[1].SetActive(false);
        }
        if (doubleBarrelUnlocked == 1)
        {
            unlockWeapon[2].SetActive(false);
        }
        if (miniGunUnlocked == 1)
        {
            unlockWeapon[3].SetActive(false);
        }

        // Defaults are the base of each band, so a fresh save reads crossbow 2, pistol 5, rifle 9,
        // double barrel 13 and mini gun 17. These are the values the first branch of each upgrade
        // method expects.
        crossbowMoveValue = PlayerPrefs.GetInt("CrossbowMoveValue", 2);
        pistolMoveValue = PlayerPrefs.GetInt("PistolMoveValue", 5);
        rifleMoveValue = PlayerPrefs.GetInt("RifleMoveValue", 9);
        doubleBarrelMoveValue = PlayerPrefs.GetInt("DoubleBarrelMoveValue", 13);
        miniGunMoveValue = PlayerPrefs.GetInt("MiniGunMoveValue", 17);
        // Reload defaults are the starting values the upgrade methods test first. The keys are
        // read with GetFloat because the upgrade methods store them with SetFloat.
        crossbowReloadValue = PlayerPrefs.GetFloat("CrossbowReloadValue", 1f);
        pistolReloadValue = PlayerPrefs.GetFloat("PistolReloadValue", 0.8f);
        rifleReloadValue = PlayerPrefs.GetFloat("RifleReloadValue", 0.6f);
        doubleBarrelReloadValue = PlayerPrefs.GetFloat("DoubleBarrelReloadValue", 0.4f);
        miniGunReloadValue = PlayerPrefs.GetFloat("MiniGunReloadValue", 0.2f);

        // Only levels above the base need label changes; at the base nothing is assigned, so both
        // labels keep their scene text. Each label shows the current level and the button shows
        // the price of the next step; for example, crossbow move 4 gives 3/4 and 150. At MAX the
        // button is disabled and its price reads 0.
        if (crossbowMoveValue > 2)
        {
            if (crossbowMoveValue == 3)
            {
                crossbowMove.text = "2/4";
                crossbowMoveButton.text = "100";
            }
            if (crossbowMoveValue == 4)
            {
                crossbowMove.text = "3/4";
                crossbowMoveButton.text = "150";
            }
            if (crossbowMoveValue == 5)
            {
                crossbowMove.text = "MAX";
                // Disabling the parent Button stops further clicks, and the matching upgrade
                // method also returns early at this level.
                crossbowMoveButton.GetComponentInParent<Button>().interactable = false;
                crossbowMoveButton.text = "0";
            }
        }
        // Reload levels are recognized only by exact equality with the literals the upgrade method
        // assigns. A value matching none of 0.95, 0.9 or 0.85 changes no label.
        if (crossbowReloadValue < 1)
        {
            if (crossbowReloadValue == 0.95f)
            {
                crossbowReload.text = "2/4";
                crossbowReloadButton.text = "100";
            }
            if (crossbowReloadValue == 0.9f)
            {
                crossbowReload.text = "3/4";
                crossbowReloadButton.text = "150";
            }
            if (crossbowReloadValue == 0.85f)
            {
                crossbowReload.text = "MAX";
                crossbowReloadButton.GetComponentInParent<Button>().interactable = false;
                crossbowReloadButton.text = "0";
            }
        }

        // Pistol move: level 6 shows 2/4 with next price 300, level 7 shows 3/4 with 400, and
        // level 8 is MAX.
        if (pistolMoveValue > 5)
        {
            if (pistolMoveValue == 6)
            {
                pistolMove.text = "2/4";
                pistolMoveButton.text = "300";
            }
            if (pistolMoveValue == 7)
            {
                pistolMove.text = "3/4";
                pistolMoveButton.text = "400";
            }
            if (pistolMoveValue == 8)
            {
                pistolMove.text = "MAX";
                pistolMoveButton.GetComponentInParent<Button>().interactable = false;
                pistolMoveButton.text = "0";
            }
        }
        // Pistol reload mirrors its move stat, stepping 0.8 to 0.75, 0.7 and 0.65 with the same
        // price labels.
        if (pistolReloadValue < 0.8f)
        {
            if (pistolReloadValue == 0.75f)
            {
                pistolReload.text = "2/4";
                pistolReloadButton.text = "300";
            }
            if (pistolReloadValue == 0.7f)
            {
                pistolReload.text = "3/4";
                pistolReloadButton.text = "400";
            }
            if (pistolReloadValue == 0.65f)
            {
                pistolReload.text = "MAX";
                pistolReloadButton.GetComponentInParent<Button>().interactable = false;
                pistolReloadButton.text = "0";
            }
        }

        // Rifle labels follow the 500, 600, 800 price ladder of upgradeRifleMoveSpeed, shown one
        // step ahead.
        if (rifleMoveValue > 9)
        {
            if (rifleMoveValue == 10)
            {
                rifleMove.text = "2/4";
                rifleMoveButton.text = "600";
            }
            if (rifleMoveValue == 11)
            {
                rifleMove.text = "3/4";
                rifleMoveButton.text = "800";
            }
            if (rifleMoveValue == 12)
            {
                rifleMove.text = "MAX";
                rifleMoveButton.GetComponentInParent<Button>().interactable = false;
                rifleMoveButton.text = "0";
            }
        }
        // Rifle reload levels 0.55, 0.5 and 0.45 use the same price text as rifle move.
        if (rifleReloadValue < 0.6f)
        {
            if (rifleReloadValue == 0.55f)
            {
                rifleReload.text = "2/4";
                rifleReloadButton.text = "600";
            }
            if (rifleReloadValue == 0.5f)
            {
                rifleReload.text = "3/4";
                rifleReloadButton.text = "800";
            }
            if (rifleReloadValue == 0.45f)
            {
                rifleReload.text = "MAX";
                rifleReloadButton.GetComponentInParent<Button>().interactable = false;
                rifleReloadButton.text = "0";
            }
        }

        // Double barrel move levels 14 to 16 show prices 1400 and 1800, then MAX.
        if (doubleBarrelMoveValue > 13)
        {
            if (doubleBarrelMoveValue == 14)
            {
                doubleBarrelMove.text = "2/4";
                doubleBarrelMoveButton.text = "1400";
            }
            if (doubleBarrelMoveValue == 15)
            {
                doubleBarrelMove.text = "3/4";
                doubleBarrelMoveButton.text = "1800";
            }
            if (doubleBarrelMoveValue == 16)
            {
                doubleBarrelMove.text = "MAX";
                doubleBarrelMoveButton.GetComponentInParent<Button>().interactable = false;
                doubleBarrelMoveButton.text = "0";
            }
        }
        // Double barrel reload levels 0.35, 0.3 and 0.25 share the double barrel move prices.
        if (doubleBarrelReloadValue < 0.4f)
        {
            if (doubleBarrelReloadValue == 0.35f)
            {
                doubleBarrelReload.text = "2/4";
                doubleBarrelReloadButton.text = "1400";
            }
            if (doubleBarrelReloadValue == 0.3f)
            {
                doubleBarrelReload.text = "3/4";
                doubleBarrelReloadButton.text = "1800";
            }
            if (doubleBarrelReloadValue == 0.25f)
            {
                doubleBarrelReload.text = "MAX";
                doubleBarrelReloadButton.GetComponentInParent<Button>().interactable = false;
                doubleBarrelReloadButton.text = "0";
            }
        }
        // Mini gun move levels 18 to 20 show prices 3000 and 3800, then MAX. The first price,
        // 2200, is never written here because the base level keeps its scene text.
        if (miniGunMoveValue > 17)
        {
            if (miniGunMoveValue == 18)
            {
                miniGunMove.text = "2/4";
                miniGunMoveButton.text = "3000";
            }
            if (miniGunMoveValue == 19)
            {
                miniGunMove.text = "3/4";
                miniGunMoveButton.text = "3800";
            }
            if (miniGunMoveValue == 20)
            {
                miniGunMove.text = "MAX";
                miniGunMoveButton.GetComponentInParent<Button>().interactable = false;
                miniGunMoveButton.text = "0";
            }
        }
        // Mini gun reload ends at 0.05, the lowest reload value of any weapon.
        if (miniGunReloadValue < 0.2f)
        {
            if (miniGunReloadValue == 0.15f)
            {
                miniGunReload.text = "2/4";
                miniGunReloadButton.text = "3000";
            }
            if (miniGunReloadValue == 0.1f)
            {
                miniGunReload.text = "3/4";
                miniGunReloadButton.text = "3800";
            }
            if (miniGunReloadValue == 0.05f)
            {
                miniGunReload.text = "MAX";
                miniGunReloadButton.GetComponentInParent<Button>().interactable = false;
                miniGunReloadButton.text = "0";
            }
        }
    }

    /// <summary>
    /// Plays the click sound through the first AudioManager found, then loads build index 2. If no
    /// AudioManager exists, the Play call throws a NullReferenceException before the load.
    /// </summary>
    public void SceneGame()
    {
        FindObjectOfType<AudioManager>().Play("ButtonClicks");
        SceneManager.LoadScene(2);
    }
    /// <summary>
    /// Same pattern, loading build index 0.
    /// </summary>
    public void SceneMenu()
    {
        FindObjectOfType<AudioManager>().Play("ButtonClicks");
        SceneManager.LoadScene(0);
    }
    /// <summary>
    /// Same pattern, loading build index 1.
    /// </summary>
    public void SceneUpgrades()
    {
        FindObjectOfType<AudioManager>().Play("ButtonClicks");
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Stores selection 0 and updates the preview sprite and icon tints at once. The choice is
    /// saved immediately, with no confirm step before leaving the scene.
    /// </summary>
    public void WeaponChoiceToCrossBow()
    {
        PlayerPrefs.SetInt("weaponChoice", 0);
        // Reading back the value just written yields 0 here. Every selector follows this same
        // write-then-read order.
        weaponChoiceNumber = PlayerPrefs.GetInt("weaponChoice", 0);
        switchWeapon.GetComponent<Image>().sprite = weaponChoice[weaponChoiceNumber];
        CrossbowImg.color = ImgWhiteColor;
        pistolImg.color = ImgRedColor;
        rifleImg.color = ImgRedColor;
        doubleBarrelImg.color = ImgRedColor;
        miniGunImg.color = ImgRedColor;
    }
    /// <summary>
    /// Selection 1, with the pistol icon highlighted, using the same steps as the crossbow
    /// selector.
    /// </summary>
    public void WeaponChoiceToPistol()
    {
        PlayerPrefs.SetInt("weaponChoice", 1);
        weaponChoiceNumber = PlayerPrefs.GetInt("weaponChoice", 0);
        switchWeapon.GetComponent<Image>().sprite = weaponChoice[weaponChoiceNumber];
        pistolImg.color = ImgWhiteColor;
        CrossbowImg.color = ImgRedColor;
        rifleImg.color = ImgRedColor;
        doubleBarrelImg.color = ImgRedColor;
        miniGunImg.color = ImgRedColor;
    }
    /// <summary>
    /// Selection 2, with the rifle icon highlighted.
    /// </summary>
    public void WeaponChoiceToRifle()
    {
        PlayerPrefs.SetInt("weaponChoice", 2);
        weaponChoiceNumber = PlayerPrefs.GetInt("weaponChoice", 0);
        switchWeapon.GetComponent<Image>().sprite = weaponChoice[weaponChoiceNumber];
        rifleImg.color = ImgWhiteColor;
        CrossbowImg.color = ImgRedColor;
        pistolImg.color = ImgRedColor;
        doubleBarrelImg.color = ImgRedColor;
        miniGunImg.color = ImgRedColor;
    }
    /// <summary>
    /// Selection 3, with the double barrel icon highlighted.
    /// </summary>
    public void WeaponChoiceToDoubleBarrel()
    {
        PlayerPrefs.SetInt("weaponChoice", 3);
        weaponChoiceNumber = PlayerPrefs.GetInt("weaponChoice", 0);
        switchWeapon.GetComponent<Image>().sprite = weaponChoice[weaponChoiceNumber];
        doubleBarrelImg.color = ImgWhiteColor;
        CrossbowImg.color = ImgRedColor;
        pistolImg.color = ImgRedColor;
        rifleImg.color = ImgRedColor;
        miniGunImg.color = ImgRedColor;
    }
    /// <summary>
    /// Selection 4, with the mini gun icon highlighted, the last valid index into weaponChoice.
    /// </summary>
    public void WeaponChoiceToMiniGun()
    {
        PlayerPrefs.SetInt("weaponChoice", 4);
        weaponChoiceNumber = PlayerPrefs.GetInt("weaponChoice", 0);
        switchWeapon.GetComponent<Image>().sprite = weaponChoice[weaponChoiceNumber];
        miniGunImg.color = ImgWhiteColor;
        CrossbowImg.color = ImgRedColor;
        pistolImg.color = ImgRedColor;
        rifleImg.color = ImgRedColor;
        doubleBarrelImg.color = ImgRedColor;
    }
    /// <summary>
    /// Advances crossbow move speed one level per call. Branches are tried in order, each needing
    /// both the current level and enough coins: level 2 costs 50, level 3 costs 100, and level 4
    /// costs 150, which reaches MAX at 5. For example, at level 3 with 120 coins the second branch
    /// runs, leaving 20 coins, level 4 and a price label of 150. With 80 coins no branch matches
    /// and the refusal path runs.
    /// </summary>
    public void upgradeCrossbowMoveSpeed()
    {
        if (crossbowMoveValue == 2 && CoinsCollected >= 50)
        {
            crossbowMove.text = "2/4";
            crossbowMoveValue = 3;
            CoinsCollected = CoinsCollected - 50;
            CoinsCollectedText.text = CoinsCollected.ToString();
            crossbowMoveButton.text = "100";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (crossbowMoveValue == 3 && CoinsCollected >= 100)
        {
            crossbowMove.text = "3/4";
            crossbowMoveValue = 4;
            CoinsCollected = CoinsCollected - 100;
            CoinsCollectedText.text = CoinsCollected.ToString();
            crossbowMoveButton.text = "150";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (crossbowMoveValue == 4 && CoinsCollected >= 150)
        {
            crossbowMove.text = "MAX";
            crossbowMoveValue = 5;
            CoinsCollected = CoinsCollected - 150;
            CoinsCollectedText.text = CoinsCollected.ToString();
            crossbowMoveButton.GetComponentInParent<Button>().interactable = false;
            crossbowMoveButton.text = "0";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (crossbowMoveValue == 5)
        {
            // At MAX the method returns before the saves, so nothing is written.
            return;
        }
        else
        {
            // Reached when the coins don't cover the current level's price, or when the level
            // matches none of the expected values. The saves below still run, rewriting the
            // unchanged balance and level.
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
        // Balance and level are saved together, so reopening the scene restores both in step.
        PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        PlayerPrefs.SetInt("CrossbowMoveValue", crossbowMoveValue);
    }
    /// <summary>
    /// Reload uses the same three-step ladder and prices as move, but lowers a float by 0.05 each
    /// time: 1 to 0.95 for 50 coins, to 0.9 for 100, and to 0.85 for 150. Levels are matched by
    /// exact equality with these literals, which are also the values Start checks.
    /// </summary>
    public void upgradeCrossbowReloadSpeed()
    {
        if (crossbowReloadValue == 1f && CoinsCollected >= 50)
        {
            crossbowReload.text = "2/4";
            crossbowReloadValue = 0.95f;
            CoinsCollected = CoinsCollected - 50;
            CoinsCollectedText.text = CoinsCollected.ToString();
            crossbowReloadButton.text = "100";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (crossbowReloadValue == 0.95f && CoinsCollected >= 100)
        {
            crossbowReload.text = "3/4";
            crossbowReloadValue = 0.9f;
            CoinsCollected = CoinsCollected - 100;
            CoinsCollectedText.text = CoinsCollected.ToString();
            crossbowReloadButton.text = "150";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (crossbowReloadValue == 0.9f && CoinsCollected >= 150)
        {
            crossbowReload.text = "MAX";
            crossbowReloadValue = 0.85f;
            CoinsCollected = CoinsCollected - 150;
            CoinsCollectedText.text = CoinsCollected.ToString();
            crossbowReloadButton.GetComponentInParent<Button>().interactable = false;
            crossbowReloadButton.text = "0";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (crossbowReloadValue == 0.85f)
        {
            return;
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
        PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        PlayerPrefs.SetFloat("CrossbowReloadValue", crossbowReloadValue);
    }

    /// <summary>
    /// Pistol move runs from 5 to 8 at prices 200, 300 and 400. It follows the same order of
    /// checks, updates and saves as the crossbow version.
    /// </summary>
    public void upgradePistolMoveSpeed()
    {
        if (pistolMoveValue == 5 && CoinsCollected >= 200)
        {
            pistolMove.text = "2/4";
            pistolMoveValue = 6;
            CoinsCollected = CoinsCollected - 200;
            CoinsCollectedText.text = CoinsCollected.ToString();
            pistolMoveButton.text = "300";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (pistolMoveValue == 6 && CoinsCollected >= 300)
        {
            pistolMove.text = "3/4";
            pistolMoveValue = 7;
            CoinsCollected = CoinsCollected - 300;
            CoinsCollectedText.text = CoinsCollected.ToString();
            pistolMoveButton.text = "400";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (pistolMoveValue == 7 && CoinsCollected >= 400)
        {
            pistolMove.text = "MAX";
            pistolMoveValue = 8;
            CoinsCollected = CoinsCollected - 400;
            CoinsCollectedText.text = CoinsCollected.ToString();
            pistolMoveButton.GetComponentInParent<Button>().interactable = false;
            pistolMoveButton.text = "0";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (pistolMoveValue == 8)
        {
            return;
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
        PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        PlayerPrefs.SetInt("PistolMoveValue", pistolMoveValue);
    }
    /// <summary>
    /// Pistol reload steps 0.8, 0.75, 0.7, 0.65 at 200, 300 and 400. Its value is stored with
    /// SetFloat, matching the GetFloat read in Start.
    /// </summary>
    public void upgradePistolReloadSpeed()
    {
        if (pistolReloadValue == 0.8f && CoinsCollected >= 200)
        {
            pistolReload.text = "2/4";
            pistolReloadValue = 0.75f;
            CoinsCollected = CoinsCollected - 200;
            CoinsCollectedText.text = CoinsCollected.ToString();
            pistolReloadButton.text = "300";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (pistolReloadValue == 0.75f && CoinsCollected >= 300)
        {
            pistolReload.text = "3/4";
            pistolReloadValue = 0.7f;
            CoinsCollected = CoinsCollected - 300;
            CoinsCollectedText.text = CoinsCollected.ToString();
            pistolReloadButton.text = "400";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (pistolReloadValue == 0.7f && CoinsCollected >= 400)
        {
            pistolReload.text = "MAX";
            pistolReloadValue = 0.65f;
            CoinsCollected = CoinsCollected - 400;
            CoinsCollectedText.text = CoinsCollected.ToString();
            pistolReloadButton.GetComponentInParent<Button>().interactable = false;
            pistolReloadButton.text = "0";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (pistolReloadValue == 0.65f)
        {
            return;
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
        PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        PlayerPrefs.SetFloat("PistolReloadValue", pistolReloadValue);
    }

    /// <summary>
    /// Rifle move goes from 9 to 10 for 500 coins, 10 to 11 for 600, and 11 to MAX at 12 for 800.
    /// For example, 1000 coins at level 9 leave 500 after one call, and a second call is refused
    /// because 500 is below 600.
    /// </summary>
    public void upgradeRifleMoveSpeed()
    {
        if (rifleMoveValue == 9 && CoinsCollected >= 500)
        {
            rifleMove.text = "2/4";
            rifleMoveValue = 10;
            CoinsCollected = CoinsCollected - 500;
            CoinsCollectedText.text = CoinsCollected.ToString();
            rifleMoveButton.text = "600";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (rifleMoveValue == 10 && CoinsCollected >= 600)
        {
            rifleMove.text = "3/4";
            rifleMoveValue = 11;
            CoinsCollected = CoinsCollected - 600;
            CoinsCollectedText.text = CoinsCollected.ToString();
            rifleMoveButton.text = "800";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (rifleMoveValue == 11 && CoinsCollected >= 800)
        {
            rifleMove.text = "MAX";
            rifleMoveValue = 12;
            CoinsCollected = CoinsCollected - 800;
            CoinsCollectedText.text = CoinsCollected.ToString();
            rifleMoveButton.GetComponentInParent<Button>().interactable = false;
            rifleMoveButton.text = "0";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (rifleMoveValue == 12)
        {
            return;
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
        PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        PlayerPrefs.SetInt("RifleMoveValue", rifleMoveValue);
    }
    /// <summary>
    /// Rifle reload steps from 0.6 to 0.55, 0.5 and 0.45 at the same 500, 600 and 800 prices.
    /// </summary>
    public void upgradeRifleReloadSpeed()
    {
        if (rifleReloadValue == 0.6f && CoinsCollected >= 500)
        {
            rifleReload.text = "2/4";
            rifleReloadValue = 0.55f;
            CoinsCollected = CoinsCollected - 500;
            CoinsCollectedText.text = CoinsCollected.ToString();
            rifleReloadButton.text = "600";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (rifleReloadValue == 0.55f && CoinsCollected >= 600)
        {
            rifleReload.text = "3/4";
            rifleReloadValue = 0.5f;
            CoinsCollected = CoinsCollected - 600;
            CoinsCollectedText.text = CoinsCollected.ToString();
            rifleReloadButton.text = "800";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (rifleReloadValue == 0.5f && CoinsCollected >= 800)
        {
            rifleReload.text = "MAX";
            rifleReloadValue = 0.45f;
            CoinsCollected = CoinsCollected - 800;
            CoinsCollectedText.text = CoinsCollected.ToString();
            rifleReloadButton.GetComponentInParent<Button>().interactable = false;
            rifleReloadButton.text = "0";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (rifleReloadValue == 0.45f)
        {
            return;
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
        PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        PlayerPrefs.SetFloat("RifleReloadValue", rifleReloadValue);
    }

    /// <summary>
    /// Double barrel move runs from 13 to 16 at 1000, 1400 and 1800 coins, 4200 in total to reach
    /// MAX.
    /// </summary>
    public void upgradeDoubleBarrelMoveSpeed()
    {
        if (doubleBarrelMoveValue == 13 && CoinsCollected >= 1000)
        {
            doubleBarrelMove.text = "2/4";
            doubleBarrelMoveValue = 14;
            CoinsCollected = CoinsCollected - 1000;
            CoinsCollectedText.text = CoinsCollected.ToString();
            doubleBarrelMoveButton.text = "1400";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (doubleBarrelMoveValue == 14 && CoinsCollected >= 1400)
        {
            doubleBarrelMove.text = "3/4";
            doubleBarrelMoveValue = 15;
            CoinsCollected = CoinsCollected - 1400;
            CoinsCollectedText.text = CoinsCollected.ToString();
            doubleBarrelMoveButton.text = "1800";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (doubleBarrelMoveValue == 15 && CoinsCollected >= 1800)
        {
            doubleBarrelMove.text = "MAX";
            doubleBarrelMoveValue = 16;
            CoinsCollected = CoinsCollected - 1800;
            CoinsCollectedText.text = CoinsCollected.ToString();
            doubleBarrelMoveButton.GetComponentInParent<Button>().interactable = false;
            doubleBarrelMoveButton.text = "0";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (doubleBarrelMoveValue == 16)
        {
            return;
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
        PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        PlayerPrefs.SetInt("DoubleBarrelMoveValue", doubleBarrelMoveValue);
    }
    /// <summary>
    /// Double barrel reload runs from 0.4 down to 0.25 at the same prices as its move stat.
    /// </summary>
    public void upgradeDoubleBarrelReloadSpeed()
    {
        if (doubleBarrelReloadValue == 0.4f && CoinsCollected >= 1000)
        {
            doubleBarrelReload.text = "2/4";
            doubleBarrelReloadValue = 0.35f;
            CoinsCollected = CoinsCollected - 1000;
            CoinsCollectedText.text = CoinsCollected.ToString();
            doubleBarrelReloadButton.text = "1400";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (doubleBarrelReloadValue == 0.35f && CoinsCollected >= 1400)
        {
            doubleBarrelReload.text = "3/4";
            doubleBarrelReloadValue = 0.3f;
            CoinsCollected = CoinsCollected - 1400;
            CoinsCollectedText.text = CoinsCollected.ToString();
            doubleBarrelReloadButton.text = "1800";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (doubleBarrelReloadValue == 0.3f && CoinsCollected >= 1800)
        {
            doubleBarrelReload.text = "MAX";
            doubleBarrelReloadValue = 0.25f;
            CoinsCollected = CoinsCollected - 1800;
            CoinsCollectedText.text = CoinsCollected.ToString();
            doubleBarrelReloadButton.GetComponentInParent<Button>().interactable = false;
            doubleBarrelReloadButton.text = "0";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (doubleBarrelReloadValue == 0.25f)
        {
            return;
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
        PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        PlayerPrefs.SetFloat("DoubleBarrelReloadValue", doubleBarrelReloadValue);
    }
    /// <summary>
    /// Mini gun move runs from 17 to 20 at 2200, 3000 and 3800, 9000 in total.
    /// </summary>
    public void upgradeMiniGunMoveSpeed()
    {
        if (miniGunMoveValue == 17 && CoinsCollected >= 2200)
        {
            miniGunMove.text = "2/4";
            miniGunMoveValue = 18;
            CoinsCollected = CoinsCollected - 2200;
            CoinsCollectedText.text = CoinsCollected.ToString();
            miniGunMoveButton.text = "3000";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (miniGunMoveValue == 18 && CoinsCollected >= 3000)
        {
            miniGunMove.text = "3/4";
            miniGunMoveValue = 19;
            CoinsCollected = CoinsCollected - 3000;
            CoinsCollectedText.text = CoinsCollected.ToString();
            miniGunMoveButton.text = "3800";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (miniGunMoveValue == 19 && CoinsCollected >= 3800)
        {
            miniGunMove.text = "MAX";
            miniGunMoveValue = 20;
            CoinsCollected = CoinsCollected - 3800;
            CoinsCollectedText.text = CoinsCollected.ToString();
            miniGunMoveButton.GetComponentInParent<Button>().interactable = false;
            miniGunMoveButton.text = "0";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (miniGunMoveValue == 20)
        {
            return;
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
        PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        PlayerPrefs.SetInt("MiniGunMoveValue", miniGunMoveValue);
    }
    /// <summary>
    /// Mini gun reload runs from 0.2 down to 0.05 at the same prices as mini gun move.
    /// </summary>
    public void upgradeMiniGunReloadSpeed()
    {
        if (miniGunReloadValue == 0.2f && CoinsCollected >= 2200)
        {
            miniGunReload.text = "2/4";
            miniGunReloadValue = 0.15f;
            CoinsCollected = CoinsCollected - 2200;
            CoinsCollectedText.text = CoinsCollected.ToString();
            miniGunReloadButton.text = "3000";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (miniGunReloadValue == 0.15f && CoinsCollected >= 3000)
        {
            miniGunReload.text = "3/4";
            miniGunReloadValue = 0.1f;
            CoinsCollected = CoinsCollected - 3000;
            CoinsCollectedText.text = CoinsCollected.ToString();
            miniGunReloadButton.text = "3800";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (miniGunReloadValue == 0.1f && CoinsCollected >= 3800)
        {
            miniGunReload.text = "MAX";
            miniGunReloadValue = 0.05f;
            CoinsCollected = CoinsCollected - 3800;
            CoinsCollectedText.text = CoinsCollected.ToString();
            miniGunReloadButton.GetComponentInParent<Button>().interactable = false;
            miniGunReloadButton.text = "0";
            FindObjectOfType<AudioManager>().Play("Buy");
        }
        else if (miniGunReloadValue == 0.05f)
        {
            return;
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
        PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        PlayerPrefs.SetFloat("MiniGunReloadValue", miniGunReloadValue);
    }

    /// <summary>
    /// Pays 2000 coins to hide the pistol overlay and set the flag that unlockRifleButton requires.
    /// The pistol has no prerequisite.
    /// </summary>
    public void unlockPistolButton()
    {
        if (CoinsCollected >= 2000)
        {
            unlockWeapon[0].SetActive(false);
            PlayerPrefs.SetInt("PistolUnlocked", 1);
            // Reads the flag back so the in-memory copy matches the key that the rifle unlock
            // tests.
            pistolUnlocked = PlayerPrefs.GetInt("PistolUnlocked", 0);
            CoinsCollected = CoinsCollected - 2000;
            CoinsCollectedText.text = CoinsCollected.ToString();
            // The balance is saved inside the success branch only. The refusal path writes
            // nothing.
            PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
    }
    /// <summary>
    /// Costs 5000 and needs pistolUnlocked equal to 1. The else branch covers both a short balance
    /// and a locked pistol, so either case gives the same no-money feedback.
    /// </summary>
    public void unlockRifleButton()
    {
        if (CoinsCollected >= 5000 && pistolUnlocked == 1)
        {
            unlockWeapon[1].SetActive(false);
            PlayerPrefs.SetInt("RifleUnlocked", 1);
            rifleUnlocked = PlayerPrefs.GetInt("RifleUnlocked", 0);
            CoinsCollected = CoinsCollected - 5000;
            CoinsCollectedText.text = CoinsCollected.ToString();
            PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
    }
    /// <summary>
    /// Costs 10000 and needs the rifle unlocked. It sets the flag that unlockMiniGunButton checks.
    /// </summary>
    public void unlockDoubleBarrelButton()
    {
        if (CoinsCollected >= 10000 && rifleUnlocked == 1)
        {
            unlockWeapon[2].SetActive(false);
            PlayerPrefs.SetInt("DoubleBarrelUnlocked", 1);
            doubleBarrelUnlocked = PlayerPrefs.GetInt("DoubleBarrelUnlocked", 0);
            CoinsCollected = CoinsCollected - 10000;
            CoinsCollectedText.text = CoinsCollected.ToString();
            PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
    }
    /// <summary>
    /// Costs 20000 and needs the double barrel unlocked, which ends the chain. The full chain
    /// totals 37000 coins.
    /// </summary>
    public void unlockMiniGunButton()
    {
        if (CoinsCollected >= 20000 && doubleBarrelUnlocked == 1)
        {
            unlockWeapon[3].SetActive(false);
            PlayerPrefs.SetInt("miniGunUnlocked", 1);
            miniGunUnlocked = PlayerPrefs.GetInt("miniGunUnlocked", 0);
            CoinsCollected = CoinsCollected - 20000;
            CoinsCollectedText.text = CoinsCollected.ToString();
            PlayerPrefs.SetInt("CoinsCollected", CoinsCollected);
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("NoMoney");
            StartCoroutine(NoMoneyToBuy());
        }
    }

    /// <summary>
    /// Shows the last run's earnings, for example +30, for three seconds and then hides the label.
    /// Start runs it only when ScoreCollectedPlus is positive.
    /// </summary>
    IEnumerator FadeCoinsCollectedTextPlus()
    {
        CoinsCollectedTextPlus.text = "+" + ScoreCollectedPlus.ToString();
        CoinsCollectedTextPlus.gameObject.SetActive(true);
        // WaitForSeconds counts scaled time, so the delay lengthens if Time.timeScale is lowered.
        yield return new WaitForSeconds(3);
        CoinsCollectedTextPlus.gameObject.SetActive(false);
    }
    /// <summary>
    /// Flashes the refusal panel for one second. Each refused purchase starts its own copy, and
    /// each copy hides the panel one second after it began.
    /// </summary>
    public IEnumerator NoMoneyToBuy()
    {
        noMoneyPanel.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        noMoneyPanel.gameObject.SetActive(false);
    }
}
