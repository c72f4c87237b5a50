using UnityEngine;

/// <summary>
/// The crossbow on the shooter. PlayerDriver calls fireProjectile every frame a finger is held; a shot
/// leaves only once the saved reload time has passed since the last one, and the first at once.
/// </summary>
public class PlayerCrossBow : MonoBehaviour
{
    public GameObject projectile;//the ProjectileArrow prefab
    private float reloadTime;
    private float nextFire = 0f;

    void Start()
    {
        // Bought reload upgrades lower this from the default, 0.05 a step.
        reloadTime = PlayerPrefs.GetFloat("CrossbowReloadValue", 1f);
    }

    public void fireProjectile()
    {
        if (Time.time >= nextFire)
        {
            nextFire = Time.time + reloadTime;
            Instantiate(projectile, transform.position, Quaternion.identity);
        }
    }
}
