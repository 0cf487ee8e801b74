using UnityEngine;

public class GenePickupPrefab : MonoBehaviour
{
    /// <summary>
    /// Holds the last woken instance; any later Awake overwrites it.
    /// </summary>
    public static GameObject Instance;

    void Awake()
    {
        Instance = gameObject; // твоя сфера — prefab
    }
}
