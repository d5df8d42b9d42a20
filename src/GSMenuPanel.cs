/*
 * Gives GSMenuManager a component type for its panels; its callbacks do nothing.
 */
using UnityEngine;

public class GSMenuPanel : MonoBehaviour
{
    void Start()
    {   
    }

    void Update()
    {
    }
}
