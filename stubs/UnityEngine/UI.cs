// A stand-in for the Unity engine's UI text, not the engine itself: it holds the text, no renderer.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
