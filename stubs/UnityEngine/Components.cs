// Stand-in for the Unity engine (not Unity itself): the built-in components and assets that the
// scripts use. Not a renderer and not audio: art is blank, sounds are written out as they play.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Animator : Component
    {
        public float speed = 1;
        private string _state;

        public void Play(string stateName)
        {
            _state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { nameHash = StringToHash("Base." + _state) };
        }

        public static int StringToHash(string name) => name.GetHashCode();
    }

    public struct AnimatorStateInfo
    {
        public int nameHash;
    }

    /// <summary>Writes what plays. The clips are silent, so a clip is over as soon as it starts.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;

        public bool isPlaying => false;

        public void Play()
        {
            Console.WriteLine("sound: " + clip?.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip?.name);
        }
    }

    /// <summary>A camera looking along +z, its vertical view fieldOfView degrees wide.</summary>
    public class Camera : Component
    {
        public float fieldOfView = 60;

        public static Camera main => Engine.Live().FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();

        // World units a screen pixel spans, one unit in front of the camera.
        private float UnitsPerPixel => 2f * Mathf.Tan(0.5f * fieldOfView * Mathf.Deg2Rad) / Screen.height;

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var fromCamera = position - transform.position;
            float pixel = fromCamera.z * UnitsPerPixel;
            return new Vector3(fromCamera.x / pixel + Screen.width / 2f, fromCamera.y / pixel + Screen.height / 2f, fromCamera.z);
        }
    }

    /// <summary>A box around its object's position, for Physics.Raycast.</summary>
    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Engine.resources.OfType<T>().FirstOrDefault(r => r.name == path);
        }

        /// <summary>Everything of that type in the Resources, in the order the host loaded it.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Engine.resources.OfType<T>().ToArray();
        }
    }
}
