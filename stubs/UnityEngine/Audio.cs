// A plain stand-in for the Unity engine, written from the game's own calls; no engine is rebuilt here.
// Blank art and sound placeholders; the speaker is a console line naming the clip.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("(sound: " + clip.name + ")");
        }
    }
}
