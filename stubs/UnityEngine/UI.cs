// A plain stand-in for the Unity engine, written from the game's own calls; no engine is rebuilt here.
// UI components hold what the screen would show; a Button's onClick is wired by the host's scene.
using System;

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
        public Action onClick;
    }
}
