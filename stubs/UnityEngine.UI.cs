// Stand-in for Unity's UI: a text label and a button, with the members the game reads and sets.
// Nothing is drawn; taps come from the host.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}
