using UnityEngine;

/// <summary>
/// A shot that flies along its local up axis and is removed by the first of three things: its
/// lifetime ending, passing y = 5, or hitting a tagged object.
/// </summary>
public class ProjectileMiniGun : MonoBehaviour
{
    [SerializeField]
    protected float moveSpeed = 1f;
    [SerializeField]
    protected float distance = 0.9f;
   
    private void Start()
    {
        // The distance value is a lifetime in seconds. With the defaults of speed 1 and 0.9 s, the
        // shot travels about 0.9 units.
        Destroy(gameObject, distance);
    }
private void Update()
    {
       
        transform.Translate(Vector2.up * moveSpeed * Time.deltaTime);//move projectile up the longer it lives
        // This is a world-space height cutoff, so the shot is removed once it is past y = 5.
        if (gameObject.transform.position.y >= 5)
        {
            Destroy(gameObject);
        }
    }

    public delegate void hitAction();//score goes up by one due to hitting an correct target
    /// <summary>
    /// These events are static and shared by every minigun shot, separate from the other projectile
    /// classes.
    /// </summary>
    public static event hitAction OnHitAction;
    public delegate void plus5Time();//timer goes up by 5 seconds due to pickup
    public static event plus5Time OnPlus5Sec;
    public delegate void plus10Time();//timer goes up by 10 seconds due to pickup
    public static event plus10Time OnPlus10Sec;
    public delegate void plus15Time();//timer goes up by 15 seconds due to pickup
    public static event plus15Time OnPlus15Sec;
    private void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "Targets")
        {
            // The null check is needed because raising an event with no subscribers would throw.
            if (OnHitAction != null) { OnHitAction(); }
            Destroy(gameObject);
        }
     else if(col.gameObject.tag == "Plus5Times")
        {
            if (OnPlus5Sec != null) { OnPlus5Sec(); }
            Destroy(gameObject);
        }
        else if(col.gameObject.tag == "Plus10Times")
        {
            if (OnPlus10Sec != null) { OnPlus10Sec(); }
            Destroy(gameObject);
        }
        else if(col.gameObject.tag == "Plus15Times")
        {
            if (OnPlus15Sec != null) { OnPlus15Sec(); }
            Destroy(gameObject);
        }
    }
    }
