// Stand-in for the Unity engine's UI components (UnityEngine.UI): Image, Text and Button. Nothing
// is drawn; the example's show command lists them.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
