/*
 * At start, keeps the placed position as the shown position and moves the object add units along
 * x, with z set to 0; subclasses override Show.
 */
using UnityEngine;

public class MoveToUtils : MonoBehaviour
{
    [SerializeField] private float add = 0;

    Vector3 startPosition;
    Vector3 showPosition;

    // Use this for initialization
    void Start()
    {
        startPosition = new Vector3(transform.position.x + add, transform.position.y, 0);
        showPosition = transform.position;
        transform.position = startPosition;
    }

    public virtual void Show()
    {

    }
}
