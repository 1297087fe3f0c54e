/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class Men : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
