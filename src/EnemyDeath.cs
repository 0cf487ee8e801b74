/*
 * Destroys the enemy's GameObject when its EnemyHealth raises OnDeath, subscribed in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyHealth))]
public class EnemyDeath : MonoBehaviour
{
    void Awake()
    {
        GetComponent<EnemyHealth>().OnDeath += Die;
    }

    void Die()
    {
        Destroy(gameObject);
    }
}
