/*
 * Builds each scene's objects in code, for the engine to call on a load. Register maps build index
 * 0 and 1 to the same weapon screen and 2 to the round. The builders create every object and field
 * that the game's behaviours look up, using reflection where names follow the weapon list: button
 * names come from SelectWeaponManager's methods, and upgrade texts are stored into fields whose
 * names are built from Weapons. The round uses inactive prefabs for weapons and shots, so only
 * their copies act, plus five tagged targets placed where shots reach them.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes of the build order, built in code as the editor's scene files would hold them, with
/// blank placeholder art: 0 (menu) and 1 (upgrades) are the SelectWeaponManager screen, 2 the game.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order matters: it matches FirstPrices, the weaponChoice sprites and the player array
    /// built for the round.
    /// </summary>
    public static readonly string[] Weapons = { "Crossbow", "Pistol", "Rifle", "DoubleBarrel", "MiniGun" };
    /// <summary>
    /// Price shown on each weapon's Move and Reload buttons at level 1, indexed like Weapons.
    /// </summary>
    private static readonly string[] FirstPrices = { "50", "200", "500", "1000", "2200" };

    public static void Register()
    {
        // Index 0 and 1 share a builder, so each load of either gives a fresh weapon screen.
        SceneManager.builders[0] = BuildScreen;
        SceneManager.builders[1] = BuildScreen;
        SceneManager.builders[2] = BuildGame;
    }

    private static T Make<T>(string name) where T : Component, new()
    {
        // The new object is active, so the component gets OnEnable at once, before any of its
        // fields are set by the caller.
        return new GameObject(name).AddComponent<T>();
    }

    private static void AddAudioManager()
    {
        GameObject audio = new GameObject("AudioManager");
        audio.AddComponent<AudioSource>();
        // These clip names are what AudioManager.Play matches by name.
        audio.AddComponent<AudioManager>().sounds = new[]
        {
            new AudioClip { name = "ButtonClicks" }, new AudioClip { name = "Buy" }, new AudioClip { name = "NoMoney" },
            new AudioClip { name = "MiniGunStart" }, new AudioClip { name = "MiniGunEnd" }
        };
    }

    private static void BuildScreen()
    {
        SelectWeaponManager manager = Make<SelectWeaponManager>("SelectWeaponManager");
        // Every public method is a button's onClick, and the button is named after it.
        foreach (MethodInfo method in typeof(SelectWeaponManager).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            // Only void methods become buttons. Each lambda captures its own method, since foreach
            // makes a fresh variable for every pass.
            if (method.ReturnType == typeof(void)) Make<Button>(method.Name).onClick = () => method.Invoke(manager, null);
        }
        manager.switchWeapon = Make<Image>("switchWeapon");
        manager.noMoneyPanel = Make<Image>("noMoneyPanel");
        // The no-money panel and the plus-coins text start hidden; Show prints them only while
        // active.
        manager.noMoneyPanel.gameObject.SetActive(false);
        manager.weaponChoice = new[]
        {
            new Sprite { name = "crossbow" }, new Sprite { name = "pistol" }, new Sprite { name = "rifle" },
            new Sprite { name = "double barrel" }, new Sprite { name = "minigun" }
        };
        for (int i = 0; i < Weapons.Length; i++)
        {
            // Field names start lower case: "DoubleBarrel" gives doubleBarrelMove for the level
            // text and doubleBarrelMoveButton for its price.
            string field = char.ToLower(Weapons[i][0]) + Weapons[i].Substring(1);
            foreach (string upgrade in new[] { "Move", "Reload" })
            {
                Text level = Make<Text>(field + upgrade);
                level.text = "1/4";
                Text price = Make<Text>(field + upgrade + "Button");
                price.text = FirstPrices[i];
                // Relies on the buttons made above. The price text becomes a child of, for
                // example, upgradeRifleReloadSpeed, which is how Show reaches its button through
                // GetComponentInParent.
                price.transform.parent = GameObject.Find("upgrade" + Weapons[i] + upgrade + "Speed").transform;
                // GetField needs the exact public field name, unlike Program.Field, which ignores
                // the case of the first letter.
                typeof(SelectWeaponManager).GetField(level.gameObject.name).SetValue(manager, level);
                typeof(SelectWeaponManager).GetField(price.gameObject.name).SetValue(manager, price);
            }
        }
        manager.CoinsCollectedText = Make<Text>("CoinsCollectedText");
        manager.CoinsCollectedTextPlus = Make<Text>("CoinsCollectedTextPlus");
        manager.CoinsCollectedTextPlus.gameObject.SetActive(false);
        // Image field names keep the case they are declared with: CrossbowImg but pistolImg.
        manager.CrossbowImg = Make<Image>("CrossbowImg");
        manager.pistolImg = Make<Image>("pistolImg");
        manager.rifleImg = Make<Image>("rifleImg");
        manager.doubleBarrelImg = Make<Image>("doubleBarrelImg");
        manager.miniGunImg = Make<Image>("miniGunImg");
        manager.ImgRedColor = Color.red;
        manager.ImgWhiteColor = Color.white;
        // Four locks only; the crossbow has none, so it is never listed as locked.
        manager.unlockWeapon = new[]
        {
            new GameObject("pistol lock"), new GameObject("rifle lock"), new GameObject("double barrel lock"), new GameObject("minigun lock")
        };
        AddAudioManager();
    }

    // Prefabs are kept inactive, so only their copies run.
    private static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    private static GameObject Shot(string name)
    {
        GameObject shot = Prefab(name);
        // A shot of radius 0.1 touches a target of radius 0.3 once their centres are closer than
        // 0.4.
        shot.AddComponent<CircleCollider2D>().radius = 0.1f;
        return shot;
    }

    private static void Target(string tag, float x)
    {
        GameObject target = new GameObject(tag);
        target.tag = tag;
        // Targets sit 0.6 above the shooter. Neighbours are 1 unit apart, more than 0.3 + 0.3, so
        // targets never touch each other.
        target.transform.position = new Vector3(x, -3.4f);
        target.AddComponent<CircleCollider2D>().radius = 0.3f;
    }

    private static void BuildGame()
    {
        GameObject arrow = Shot("arrow");
        arrow.AddComponent<ProjectileArrow>();
        GameObject pistolShot = Shot("pistol shot");
        pistolShot.AddComponent<ProjectilePistol>();
        GameObject rifleShot = Shot("rifle shot");
        rifleShot.AddComponent<ProjectileRifle>();
        GameObject doubleBarrelShot = Shot("double barrel shot");
        doubleBarrelShot.AddComponent<ProjectileDoubleBarrel>();
        GameObject miniGunShot = Shot("minigun shot");
        miniGunShot.AddComponent<ProjectileMiniGun>();

        GameObject crossbow = Prefab("crossbow");
        crossbow.AddComponent<PlayerCrossBow>().projectile = arrow;
        GameObject pistol = Prefab("pistol");
        pistol.AddComponent<PlayerPistol>().projectile = pistolShot;
        GameObject rifle = Prefab("rifle");
        rifle.AddComponent<PlayerRifle>().projectile = rifleShot;
        GameObject doubleBarrel = Prefab("double barrel");
        doubleBarrel.AddComponent<PlayerDoubleBarrel>().projectile = doubleBarrelShot;
        GameObject miniGun = Prefab("minigun");
        miniGun.AddComponent<PlayerMiniGun>().projectile = miniGunShot;

        // The shooter has a Rigidbody2D but no collider, so shots spawned on its position never
        // hit it.
        GameObject shooter = new GameObject("shooter");
        shooter.transform.position = new Vector3(0f, -4f);
        shooter.AddComponent<Rigidbody2D>();
        // Weapon prefabs go in the same order as Weapons.
        shooter.AddComponent<PlayerDriver>().player = new[] { crossbow, pistol, rifle, doubleBarrel, miniGun };

        GameManager gameManager = Make<GameManager>("GameManager");
        gameManager.scoreText = Make<Text>("score");
        // Start values that match GameManager's score of 0 and timeLeft of 30.
        gameManager.scoreText.text = "0";
        gameManager.timeText = Make<Text>("time");
        gameManager.timeText.text = "30";
        AddAudioManager();

        // Within a shot's reach (0.9 units up from the shooter at y -4), at different x.
        Target("Targets", -2f);
        Target("Plus5Times", -1f);
        Target("Obstacle", 0f);
        Target("Plus10Times", 1f);
        Target("Plus15Times", 2f);
    }
}
