// Stand-in for UnityEngine's engine components and assets: Animation and its states (advancing with the
// game clock), AudioSource, Camera (one plain perspective projection), Renderer, BoxCollider, GUITexture,
// ParticleEmitter, and placeholder textures, clips, movies, materials and shaders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8, LoopFreeze = 16 }

    public class AnimationState
    {
        public string name;
        public float length;
        public float speed = 1;
        public float time;
        public int layer;
        public float weight;
        public WrapMode wrapMode;
        public bool enabled;
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
        internal AnimationState Copy() => (AnimationState)MemberwiseClone();
    }

    public class Animation : Behaviour, IEnumerable
    {
        internal readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public WrapMode wrapMode;
        public float speed = 1;

        public AnimationState this[string name] => name != null && states.TryGetValue(name, out var s) ? s : null;

        internal void AddClip(string name, string spec)
        {
            var p = spec.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            states[name] = new AnimationState { name = name, length = float.Parse(p[0], CultureInfo.InvariantCulture), wrapMode = p.Length > 1 ? (WrapMode)Enum.Parse(typeof(WrapMode), p[1]) : WrapMode.Default };
        }

        public bool isPlaying => states.Values.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled ?? false;

        /// <summary>
        /// Plays the first clip added in this stub, whereas Unity's Play() plays the component's
        /// default clip.
        /// </summary>
        public bool Play() => states.Count > 0 && Play(states.Keys.First());
        public bool Play(string name)
        {
            var s = this[name];
            if (s == null) return false;
            foreach (var o in states.Values.Where(o => o.layer == s.layer && o != s)) { o.enabled = false; o.weight = 0; }
            if (!s.enabled) s.time = 0;
            s.enabled = true; s.weight = 1;
            return true;
        }
        /// <summary>
        /// Both CrossFade overloads switch at once through Play, with no fade, unlike Unity, which
        /// fades over fadeLength.
        /// </summary>
        public void CrossFade(string name) => Play(name);
        public void CrossFade(string name, float fadeLength) => Play(name);
        public void Blend(string name) => Blend(name, 1, 0.3f);
        public void Blend(string name, float targetWeight) => Blend(name, targetWeight, 0.3f);
        /// <summary>
        /// Sets the weight at once and ignores fadeLength, unlike Unity, which moves the weight
        /// toward targetWeight over that time.
        /// </summary>
        public void Blend(string name, float targetWeight, float fadeLength)
        {
            var s = this[name];
            if (s == null) return;
            s.enabled = true; s.weight = targetWeight;
        }
        public void Stop() { foreach (var s in states.Values) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
        public void Rewind() { foreach (var s in states.Values) s.time = 0; }
        public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0; }

        internal void Advance(float dt)
        {
            if (!enabled) return;
            foreach (var s in states.Values.Where(s => s.enabled))
            {
                s.time += dt * s.speed * speed;
                if (s.length <= 0 || s.time < s.length) continue;
                var mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong) s.time %= s.length;
                else if (mode == WrapMode.ClampForever || mode == WrapMode.LoopFreeze) s.time = s.length;
                else { s.enabled = false; s.time = 0; }
            }
        }

        public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();

        internal override void CopyTo(Component clone)
        {
            base.CopyTo(clone);
            var a = (Animation)clone;
            a.wrapMode = wrapMode; a.speed = speed;
            foreach (var kv in states) a.states[kv.Key] = kv.Value.Copy();
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute, loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        internal override void CopyTo(Component clone)
        {
            base.CopyTo(clone);
            var a = (AudioSource)clone;
            a.clip = clip; a.volume = volume; a.mute = mute; a.loop = loop;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Engine.All.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        // Screen points have their origin at the bottom left, as Input.mousePosition.
        public Ray ScreenPointToRay(Vector3 p)
        {
            var local = new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, Focal);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var local = transform.rotation.inverse * (world - transform.position);
            if (Math.Abs(local.z) < 1e-5f) return new Vector3(0, 0, 0);
            float f = Focal / local.z;
            return new Vector3(Screen.width / 2f + local.x * f, Screen.height / 2f + local.y * f, local.z);
        }

        internal override void CopyTo(Component clone) { base.CopyTo(clone); ((Camera)clone).fieldOfView = fieldOfView; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material _material;
        public Material material { get => _material ??= new Material(); set => _material = value; }
        internal override void CopyTo(Component clone) { ((Renderer)clone).enabled = enabled; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Raycast(Ray ray, float maxDistance, out float distance)
        {
            distance = 0;
            // The box is tested in the object's own space (its rotation and scale applied).
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9) { if (oo[i] < -hs[i] || oo[i] > hs[i]) return false; continue; }
                float t1 = (-hs[i] - oo[i]) / dd[i], t2 = (hs[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < Math.Max(tmin, 0)) return false;
            float tl = tmin >= 0 ? tmin : tmax;
            distance = (transform.TransformPoint(o + center + d * tl) - ray.origin).magnitude;
            return distance <= maxDistance;
        }

        internal override void CopyTo(Component clone)
        {
            var b = (BoxCollider)clone;
            b.center = center; b.size = size; b.enabled = enabled;
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
        public Color color = Color.white;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        internal override void CopyTo(Component clone) { ((ParticleEmitter)clone).emit = emit; }
    }

    /// <summary>
    /// This stub has no implicit conversion from int to LayerMask, which Unity provides.
    /// </summary>
    [Serializable]
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
    }

    public class Texture : Object
    {
        /// <summary>
        /// Every texture here is 64 by 64, whatever its asset.
        /// </summary>
        public int width = 64, height = 64;
    }
    public class Texture2D : Texture { }

    public class MovieTexture : Texture
    {
        /// <summary>
        /// Every movie lasts 3 seconds here. Pause clears the start time, so the next Play begins
        /// again, unlike Unity, which resumes a paused movie.
        /// </summary>
        internal float duration = 3, started = -1;
        public AudioClip audioClip = new AudioClip();
        public bool isReadyToPlay => true;
        public bool isPlaying => started >= 0 && Time.time - started < duration;
        public void Play() { if (started < 0) started = Time.time; }
        public void Pause() { started = -1; }
        public void Stop() { started = -1; }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports one second, not its real length.
        /// </summary>
        public float length = 1;
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Shader shader;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Returns a new shader for any name, unlike Unity, which gives null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
}
