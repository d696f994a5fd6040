using UnityEngine;

/// <summary>
/// The background's scrolling speed: Speed.y is MainLogic.IncreasingYSpeed.
/// </summary>
public class RollingBackground : MonoBehaviour
{
    public static Vector2 Speed
    {
        get { return new Vector2(0, MainLogic.IncreasingYSpeed); }
    }
}
