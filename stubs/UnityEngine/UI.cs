// Stand-in for the Unity engine's UI: an image and a text that only hold what they show.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1f;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(1f, 1f, 1f, 1f);
    }
}
