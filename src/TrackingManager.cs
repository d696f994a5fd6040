using UnityEngine;

/// <summary>
/// Analytics events. The analytics service is not rebuilt: each event goes to Debug.Log.
/// </summary>
public class TrackingManager : Manager<TrackingManager>
{
    public enum TrackingType { Challenge }

    public void Track(TrackingType type, string[] values)
    {
        Debug.Log("Track " + type + ": " + string.Join(", ", values));
    }
}
