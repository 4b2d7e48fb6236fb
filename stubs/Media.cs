// Plain stand-in for Unity's rendering, sound and UI parts: nothing is drawn or heard. Meshes,
// materials and clips are blank; an AudioSource remembers the last clip played; each change of a
// Text's text is printed as "<object name>: <text>", which is this stand-in's screen.
using System;

namespace UnityEngine
{
	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Material : Object
	{
		public Color color;
	}

	public class MeshRenderer : Component
	{
		public Material sharedMaterial;
		Material own;

		/// <summary>This renderer's own copy of the shared material, made on first use.</summary>
		public Material material => own ?? (own = new Material { name = sharedMaterial.name, color = sharedMaterial.color });
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public AudioClip lastPlayed { get; private set; }

		public void Play() => lastPlayed = clip;
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => lastPlayed = clip;
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	public class Canvas : Behaviour { }

	public class CanvasRenderer
	{
		float alpha = 1f;

		public void SetAlpha(float alpha) => this.alpha = alpha;
		public float GetAlpha() => alpha;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		[SerializeField]
		string shown = "";
		public Color color;

		public string text
		{
			get => shown;
			set
			{
				if (value == shown)
					return;
				shown = value;
				Console.WriteLine(name + ": " + value);
			}
		}
	}

	public class Image : Behaviour
	{
		public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

		/// <summary>Sets the alpha at once.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
	}
}
