/*
 * Keeps position aligned with the town. When their rotations differ, it copies the town's rotation
 * and position and stops for that frame. Otherwise it follows innerTownTransform along one axis
 * and sets the height to zero.
 */
using UnityEngine; 
public class FallowColider : MonoBehaviour {

    [SerializeField]
    private Town town;
    [SerializeField]
    private Transform innerTownTransform;
    [SerializeField]
    private Transform position;

    private float townAngle;

// Update is called once per frame
void Update () {

        if (position.localEulerAngles.y != town.transform.localEulerAngles.y)
        {
            position.localEulerAngles = town.transform.localEulerAngles;
            position.position = town.transform.position;
            return;
        }
            double angleY = transform.localEulerAngles.y;

        // At 90 or 270 degrees it follows x, and at 0 or 180 it follows z; other angles change
        // nothing.
        if (transform.localEulerAngles.y == 90 || transform.localEulerAngles.y == 270)
        {
            position.position = new Vector3(innerTownTransform.position.x, 0, position.position.z);
        }
        else if (transform.localEulerAngles.y == 0 || transform.localEulerAngles.y == 180)
        {
            position.position = new Vector3(position.position.x, 0, innerTownTransform.position.z);
        }
    }
}
