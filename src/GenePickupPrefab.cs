using UnityEngine;

public class GenePickupPrefab : MonoBehaviour
{
    /// <summary>
    /// Holds the first woken instance, the scene's template; the pickups cloned from it keep it
    /// in place.
    /// </summary>
    public static GameObject Instance;

    void Awake()
    {
        if (Instance == null)
            Instance = gameObject; // твоя сфера — prefab
    }
}
