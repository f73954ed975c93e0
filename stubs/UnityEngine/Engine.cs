// Stand-in for Unity (UnityEngine): time, input, screen, GUI elements, resources, scenes, and the components
// that only keep their state here (animator, audio, particles, renderers, cameras). Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public const float FrameLength = 1f / 30f;
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		/// <summary>
		/// This stub derives the fixed step from timeScale and it cannot be set, unlike Unity,
		/// where fixedDeltaTime is a settable value that timeScale does not change.
		/// </summary>
		public static float fixedDeltaTime { get { return FrameLength * timeScale; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Touch[] current = new Touch[0];
		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static Touch GetTouch(int index) { return current[index]; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is a fixed 1280 by 720 in this stub, unlike Unity, which reports the real
		/// size of the window or display.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}


	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w / 2 + pixelInset.x, p.y * Screen.height - h / 2 + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
		}
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
		public bool HitTest(Vector3 screenPosition, Camera camera) { return HitTest(screenPosition); }
	}


	public class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public Font font;
		public Material material;
	}

	public class Font : Object { }

	public class GUIStyle
	{
		public int fontSize;
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUISkin : Object
	{
		public Font font;
	}


	// GUI draws nothing here
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		public static int depth;
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool h, bool v) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			// When Host.LoadResource gives null, this stub returns a placeholder, unlike Unity,
			// which returns null for an asset that is not found.
			return Host.LoadResource(path, null) ?? Host.Placeholder(path);
		}
		public static Object Load(string path, Type type) { return Host.LoadResource(path, type); }
		public static T Load<T>(string path) where T : Object { return (T)Host.LoadResource(path, typeof(T)); }
	}


	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "standin-save");
		public static void LoadLevel(string name) { Host.PendingLevel = name; }
		public static void LoadLevel(int index) { Host.PendingLevel = Host.SceneName(index); }
		public static void Quit() { Host.Quit(); }
	}


	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	// keeps its parameters and the state that Play set; plays no clip
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state = "";
		public float speed = 1;
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0; }
		public void Play(string stateName) { state = stateName; }
		public void Play(string stateName, int layer) { state = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }
	}


	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float endTime = -1;
		public bool isPlaying { get { return endTime >= 0 && (loop || Time.time < endTime); } }
		public void Play() { endTime = Time.time + (clip == null ? 0 : clip.length); }
		public void Stop() { endTime = -1; }
		/// <summary>
		/// Pause here forgets the play position just as Stop does, unlike Unity, where a paused
		/// source keeps its position and UnPause resumes from there.
		/// </summary>
		public void Pause() { endTime = -1; }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startSize = 1, duration = 5;
		public bool loop = true;
		bool playing; float endTime;
		public bool isPlaying { get { return playing && (loop || Time.time < endTime); } } // a one-shot ends after its duration
		public void Play() { playing = true; endTime = Time.time + duration; }
		public void Stop() { playing = false; }
		public void Clear() { }
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, which returns null when no
		/// shader by that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
		/// <summary>
		/// The property name is ignored and only the main color is set, unlike Unity, which sets
		/// the named property of the shader.
		/// </summary>
		public void SetColor(string name, Color value) { color = value; }
		public Color GetColor(string name) { return color; }
		public void SetFloat(string name, float value) { }
		public Vector2 mainTextureOffset;
		public void SetTextureOffset(string name, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material((Shader)null);
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones;
	}

	public struct BoneWeight
	{
		public float weight0, weight1, weight2, weight3;
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main { get { return Host.Scene.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}



	public static class QualitySettings
	{
		public static int level { get; private set; }
		public static void SetQualityLevel(int index) { level = index; }
	}


	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class PropertyAttribute : Attribute { }


	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

}
