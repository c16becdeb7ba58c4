// A stand-in for Unity's sound, animation, particles and rendering (Unity is a host these machines lack): they keep
// what is asked of them and play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    // Plays a state by name; the first clip is the default state. A clip's events call their method when its time passes.
    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        private string stateName;
        private float time;

        public void Play(string stateName)
        {
            if (stateName != this.stateName)
            {
                this.stateName = stateName;
                time = 0f;
            }
        }

        private void Start()
        {
            if (stateName == null && clips.Count > 0)
            {
                Play(clips[0].name);
            }
        }

        private void Update()
        {
            float before = time;
            time += Time.deltaTime;
            AnimationClip clip = clips.Find(c => c.name == stateName);
            foreach (AnimationEvent animationEvent in clip?.events ?? new AnimationEvent[0])
            {
                if (animationEvent.time > before && animationEvent.time <= time)
                {
                    PlayerLoop.SendToAll(gameObject, animationEvent.functionName);
                }
            }
        }
    }

    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }
        public bool isPlaying { get; private set; } = true;

        public void Emit(int count)
        {
            particleCount += count;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public string sortingLayerName;
        private Material ownMaterial;
        private Renderer materialOwner;

        // Each renderer gets its own copy, a copy of an object too.
        public Material material
        {
            get
            {
                if (materialOwner != this)
                {
                    ownMaterial = new Material { mainTexture = ownMaterial?.mainTexture };
                    materialOwner = this;
                }
                return ownMaterial;
            }
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }
}
