// Stand-in for Unity's Post-Processing Stack v1: the behaviour and its profile's effect switches, as
// plain state.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile = new PostProcessingProfile();
    }

    public class PostProcessingProfile
    {
        public PostProcessingModel bloom = new PostProcessingModel();
        public PostProcessingModel colorGrading = new PostProcessingModel();
    }

    public class PostProcessingModel
    {
        public bool enabled { get; set; } = true;
    }
}
