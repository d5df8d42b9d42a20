/*
 * Each time it is enabled, it spawns a meteor under parent at this position, shifts it sideways by
 * the town's strafe offset, then disables itself so the next enable spawns again.
 */
using UnityEngine;

public class InstantiateMeteorOnEnable : MonoBehaviour {
    public GameObject meteor;
    public Transform parent;
	public Town town;

    private void OnEnable()
    {
        GameObject instance = Instantiate(meteor, transform.position, Quaternion.identity, parent);
        
        Vector3 localPos = instance.transform.localPosition;
        localPos.Set(-150,instance.transform.localPosition.y,instance.transform.localPosition.z);

        instance.gameObject.SetActive(true);
        instance.transform.position += new Vector3(town.GetStrafes(),0,0);
        gameObject.SetActive(false);
    }
}
