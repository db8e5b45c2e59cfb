// Stand-in for Unity's UI (UnityEngine.UI): an image's fill and a button's state; onClick is what
// the host presses.
using System;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public Action onClick;
    }
}
