// A stand-in for Unity's UI text (Unity is a host these machines lack): it keeps its text and place.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>(); }
        }
    }
}
