/*
 * Exposes an inspector-assigned transform through GetAnchor for other components to query.
 */
using UnityEngine;

public class BodyAnchorReturner : MonoBehaviour
{
    public Transform bodyAnchor;

    public Transform GetAnchor()
    {
        return bodyAnchor;
    }
}
