// Stand-in for the Unity engine (not Unity's code): components that only hold their state, UI,
// events, scene loading, and plain stand-ins of the renderer and the ad service.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;
using UnityEngine.Events;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class AudioLowPassFilter : Behaviour { }

	public class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 5f;
	}

	public class Rigidbody : Component { }

	public class Collision
	{
		public Vector3 relativeVelocity;
	}

	[Serializable]
	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class RenderTexture : Object
	{
		public int width, height;
		internal byte[] pixels;
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}
	}

	public class Texture2D : Object
	{
		public int width, height;
		byte[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		/// <summary> Copies a block of the active render texture into this texture. </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			var from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				Array.Copy(from.pixels, (((int)source.y + y) * from.width + (int)source.x) * 4, pixels, ((destY + y) * width + destX) * 4, (int)source.width * 4);
		}

		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var stream = new MemoryStream();
			new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}
	}

	/// <summary> The renderer is not rebuilt: rendering leaves the target texture as it is. </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;
		public void RenderWithShader(Shader shader, string replacementTag) { }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
		internal UnityEvent Copy() { return new UnityEvent { listeners = new List<UnityAction>(listeners) }; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
		public float fillAmount = 1f;
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		static Scene active;
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return active; }

		/// <summary> Ends the current scene's objects, but those kept, and makes the named one active. </summary>
		public static void LoadScene(string sceneName)
		{
			Engine.UnloadScene();
			active = new Scene { name = sceneName };
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary> Plain stand-in of the ad service: every ad shows nothing and finishes on the next frame. </summary>
	public static class Advertisement
	{
		public static bool isSupported = true;
		public static bool isInitialized { get; internal set; }

		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

		public static bool IsReady(string placementId) { return isInitialized; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Ad shown: " + (placementId == "" ? "interstitial" : placementId));
			var ad = new GameObject("Ad");
			Object.DontDestroyOnLoad(ad);
			ad.AddComponent<AdView>().options = showOptions;
		}

		class AdView : MonoBehaviour
		{
			public ShowOptions options;

			void Update()
			{
				Destroy(gameObject);
				options.resultCallback(ShowResult.Finished);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	// Only named by a using; a namespace needs a type to exist.
	public interface ISocialPlatform { }
}
