/*
 * An empty component; it declares no fields, events or methods.
 */
using UnityEngine;

public class EnemyBase : MonoBehaviour
{

}
