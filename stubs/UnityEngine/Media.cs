// Stands in for the Unity engine: sound, animation, cameras, renderers, UI text, scenes and
// navigation, each in its plainest working form. Nothing is drawn, heard or animated: the speaker
// prints the clips it starts.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private float playedAt = float.NegativeInfinity;

        /// <summary>True while a Played clip is still within its length.</summary>
        public bool isPlaying => clip != null && Time.time < playedAt + clip.length;

        public void Play()
        {
            playedAt = Time.time;
            Speak(clip);
        }

        public void PlayOneShot(AudioClip clip) => Speak(clip);

        private void Speak(AudioClip clip) => Console.WriteLine("AudioSource " + gameObject.name + ": " + clip.name);
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    /// <summary>Holds the controller and the state asked for; nothing animates.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void PlayInFixedTime(string stateName)
        {
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>A ray from the camera through a viewport point, with a 60° view.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            float reach = MathF.Tan(MathF.PI / 6f) * 2f;
            var local = new Vector3((position.x - 0.5f) * reach, (position.y - 0.5f) * reach, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeScene;

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        /// <summary>Loads at the end of this frame: objects not kept on load are destroyed.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves straight toward its destination at speed each frame; there is no navmesh.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        internal Vector3 destination;
        internal bool hasDestination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }
    }
}
