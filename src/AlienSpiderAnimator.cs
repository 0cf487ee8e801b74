/*
 * Component whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;

public class AlienSpiderAnimator : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
