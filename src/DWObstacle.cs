using UnityEngine;

public class DWObstacle : MonoBehaviour
{
    void OnEnable()
    {
        if (DWChapters.selectedChapter != null)
        {
            // Each enable rolls again, so the obstacle's parts show with probability
            // obstacleChance; with no chapter selected they always stay. The parts are hidden,
            // not the object, which would get no next enable out of a road piece's pool.
            bool shown = Random.value <= DWChapters.selectedChapter.obstacleChance;
            foreach (Transform part in transform)
                part.gameObject.SetActive(shown);
        }
    }
}
