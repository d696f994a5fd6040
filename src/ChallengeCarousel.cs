using UnityEngine;

/// <summary>
/// Holds the selected challenge; the carousel screen itself is not in the project.
/// </summary>
public class ChallengeCarousel : MonoBehaviour
{
    public static string SelectedId;
}
