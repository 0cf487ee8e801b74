/*
 * A component that holds only this enemy's type value.
 */
using UnityEngine;

public class EnemyTag : MonoBehaviour
{
    public EnemyType type;
}
