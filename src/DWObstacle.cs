using UnityEngine;

public class DWObstacle : MonoBehaviour
{
    void OnEnable()
    {
        if (DWChapters.selectedChapter != null)
        {
            // Each enable rolls again, so the obstacle stays active with probability
            // obstacleChance; with no chapter selected it always stays.
            if (Random.value > DWChapters.selectedChapter.obstacleChance)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
