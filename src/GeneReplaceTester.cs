/*
 * Holds a GeneController reference and defines no behaviour of its own.
 */
using UnityEngine;

public class GeneReplaceTester : MonoBehaviour
{
    public GeneController genes;
}
