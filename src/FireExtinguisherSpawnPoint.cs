using UnityEngine;

/// <summary>
/// Used only as a marker component; it holds no data.
/// </summary>
public class FireExtinguisherSpawnPoint : MonoBehaviour
{
    // Empty on purpose
}
