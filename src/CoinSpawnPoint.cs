/*
 * Empty marker component; CoinSpawner creates coins at its transform position.
 */
using UnityEngine;

public class CoinSpawnPoint : MonoBehaviour
{
}
