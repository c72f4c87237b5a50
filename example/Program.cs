/*
 * Drives the game from the console. Each input line becomes a touch, a button press, a pause or a
 * scene change, then at least one 1/60 s frame runs and the visible state is printed. Run and
 * Frame share two static fields, the finger and its phase: Run records what a command does to the
 * finger, and the next Frame passes it to Input.touches and then ages it. Show reads the screen
 * back from the scene's components and uses Field to reach SelectWeaponManager's fields by name.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part on the stand-in. It opens scene 0 and reads one command a line
/// (click NAME, touch X Y, release, wait S, scene N), then prints what the screen shows.
/// </summary>
public static class Program
{
    private const string Usage = "usage: click NAME | touch X Y | release | wait SECONDS | scene 0|1|2";
    /// <summary>
    /// Screen position in pixels of the finger held down, or null when none is. It lasts across
    /// commands, so a touch stays down until a release has been framed.
    /// </summary>
    private static Vector2? finger;
    /// <summary>
    /// Phase reported with the finger on the next frame; Frame resets it to Stationary afterwards.
    /// </summary>
    private static TouchPhase phase;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Frame();
        Console.WriteLine(Show());
        string line;
        // Reading stops at end of input, where ReadLine gives null.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line) ? Show() : Usage);
        }
    }

    /// <summary>Runs one frame of 1/60 s with the finger, if one is down.</summary>
    public static void Frame()
    {
        // An empty array rather than null when no finger is down, so touchCount reads 0.
        Input.touches = finger == null ? new Touch[0] : new[] { new Touch { position = finger.Value, phase = phase } };
        Engine.Frame(1f / 60f);
        // A released finger is reported as Ended for exactly one frame and then dropped. A finger
        // still down is Stationary from the next frame on, until another touch makes it Moved.
        if (phase == TouchPhase.Ended) finger = null;
        phase = TouchPhase.Stationary;
    }

    /// <summary>Carries out one command; false when it is not one.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float a = 0, b = 0;
        // True only when the second word parses and, if there is a third word, that one parses
        // too. The invariant culture makes "0.5" read the same in every locale. Each branch still
        // checks the word count itself.
        bool numbers = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a)
            && (words.Length < 3 || float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out b));
        // Needs an active object of that name with a Button. A button that is not interactable is
        // ignored, but the command still counts and a frame still runs.
        if (words.Length == 2 && words[0] == "click" && GameObject.Find(words[1])?.GetComponent<Button>() is Button button)
        {
            if (button.interactable) button.onClick();
        }
        else if (words.Length == 3 && words[0] == "touch" && numbers)
        {
            // The first touch begins a finger, and later touches move it to the new pixel
            // position.
            phase = finger == null ? TouchPhase.Began : TouchPhase.Moved;
            finger = new Vector2(a, b);
        }
        else if (words.Length == 1 && words[0] == "release")
        {
            if (finger != null) phase = TouchPhase.Ended;
        }
        else if (words.Length == 2 && words[0] == "wait" && numbers && a >= 0)
        {
            // Runs one frame short because the frame after the branches makes it up: wait 0.5
            // gives round(30) = 30 frames, 29 in this loop and 1 below. Wait 0 still runs that one
            // frame.
            for (int i = 1; i < Math.Round(a * 60); i++) Frame();
        }
        else if (words.Length == 2 && words[0] == "scene" && numbers && SceneManager.builders.ContainsKey((int)a))
        {
            // The cast truncates, so scene 1.7 loads 1; only indices with a registered builder get
            // here.
            SceneManager.LoadScene((int)a);
        }
        else
        {
            return false;
        }
        // Every accepted command ends with one frame, so its effect is in place before Show reads
        // it.
        Frame();
        return true;
    }

    /// <summary>What the screen shows now, in a line or two.</summary>
    public static string Show()
    {
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            PlayerDriver driver = UnityEngine.Object.FindObjectOfType<PlayerDriver>();
            GameManager gameManager = UnityEngine.Object.FindObjectOfType<GameManager>();
            return string.Format(CultureInfo.InvariantCulture, "shooter x {0:0.00} velocity {1:0.00} | score {2} | time {3} | shots {4}{5}",
                driver.transform.position.x, driver.GetComponent<Rigidbody2D>().velocity.x, gameManager.scoreText.text,
                gameManager.timeText.text, Shots(), driver.CheckGameOverEnabled ? " | GAME OVER" : "");
        }
        SelectWeaponManager manager = UnityEngine.Object.FindObjectOfType<SelectWeaponManager>();
        string shown = "coins " + manager.CoinsCollectedText.text
            + (manager.CoinsCollectedTextPlus.gameObject.activeSelf ? " " + manager.CoinsCollectedTextPlus.text : "")
            + " | weapon " + manager.switchWeapon.sprite.name + ", white:";
        foreach (string weapon in Scenes.Weapons)
        {
            // Weapons whose image colour equals the manager's white are listed. Field finds both
            // "CrossbowImg" and "pistolImg" despite their different first letters.
            if (Field<Image>(manager, weapon + "Img").color.Equals(manager.ImgWhiteColor)) shown += " " + weapon;
        }
        shown += " | locked:";
        foreach (GameObject cover in manager.unlockWeapon)
        {
            // Lock covers still active are listed without " lock": "rifle lock" gives rifle.
            if (cover.activeSelf) shown += " " + cover.name.Replace(" lock", "");
        }
        shown += manager.noMoneyPanel.gameObject.activeSelf ? " | NO MONEY" : "";
        shown += Environment.NewLine + "  upgrades (level price):";
        foreach (string weapon in Scenes.Weapons)
        {
            foreach (string upgrade in new[] { "Move", "Reload" })
            {
                // Each entry is weapon and upgrade, level text and price text, for example
                // CrossbowMove 1/4 50, with (off) when the price's parent button is not
                // interactable.
                Text price = Field<Text>(manager, weapon + upgrade + "Button");
                shown += " " + weapon + upgrade + " " + Field<Text>(manager, weapon + upgrade).text + " " + price.text
                    + (price.GetComponentInParent<Button>().interactable ? "" : " (off)");
            }
        }
        return shown;
    }

    /// <summary>The shots in flight.</summary>
    public static int Shots()
    {
        // Only active objects are counted, so the inactive projectile prefabs are left out and
        // only fired copies show.
        return UnityEngine.Object.FindObjectsOfType<ProjectileArrow>().Length + UnityEngine.Object.FindObjectsOfType<ProjectilePistol>().Length
            + UnityEngine.Object.FindObjectsOfType<ProjectileRifle>().Length + UnityEngine.Object.FindObjectsOfType<ProjectileDoubleBarrel>().Length
            + UnityEngine.Object.FindObjectsOfType<ProjectileMiniGun>().Length;
    }

    // SelectWeaponManager's fields by name, whatever the case of their first letter.
    public static T Field<T>(SelectWeaponManager manager, string name)
    {
        // GetFields with no flags sees only public fields. No match gives default, which is null
        // for these reference types, and a field of another type makes the cast throw.
        foreach (System.Reflection.FieldInfo field in typeof(SelectWeaponManager).GetFields())
        {
            if (string.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase)) return (T)field.GetValue(manager);
        }
        return default;
    }
}
