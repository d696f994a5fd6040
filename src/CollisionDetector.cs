/*
 * Wraps a 2D collider so other code can switch it on or off or turn it into a trigger. At Start it
 * also stores the scene object named "Poopy" in a shared static field.
 */
using UnityEngine;

public class CollisionDetector : MonoBehaviour
{
    public Collider2D Collider;
    public static Poopy PoopyScript;
    private bool m_bColliding;
    private bool m_bEntering;

    public void Start()
    {
        Collider = GetComponent<Collider2D>();
        PoopyScript = GameObject.Find("Poopy").GetComponent<Poopy>();
    }

    public void SetEnabled(bool enabled)
    {
        Collider.enabled = enabled;
    }

    public void SetTrigger(bool isTrigger)
    {
        Collider.isTrigger = isTrigger;
    }

    public bool InCollision()
    {
        return m_bColliding;
    }
}
