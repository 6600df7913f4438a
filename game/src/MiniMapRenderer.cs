/*
 * Renders the minimap camera once with a replacement shader into its target texture. When the
 * static WriteMaps flag is set, it also saves that render as a PNG named after the current level.
 */
using System.IO;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MiniMapRenderer : MonoBehaviour
{
	public static bool WriteMaps = false;

	public Shader ReplaceShader;

	void Start()
	{
		var cam = GetComponent<Camera>();
		// The camera is disabled so it never renders automatically and the single manual render
		// stays in the texture.
		cam.enabled = false;
		cam.RenderWithShader(ReplaceShader, "RenderType");
		if (WriteMaps)
		{
			WriteMapToDisk();
		}
	}

	void WriteMapToDisk()
	{
		var cam = GetComponent<Camera>();
		var renderTex = cam.targetTexture;

		// Write image to disk
		var renderedMapImage = new Texture2D(renderTex.width, renderTex.height);

		// ReadPixels copies from the active render texture, so the target is made active and reset
		// afterwards.
		RenderTexture.active = renderTex;
		renderedMapImage.ReadPixels(new Rect(0f, 0f, renderTex.width, renderTex.height), 0, 0, false);
		renderedMapImage.Apply();
		RenderTexture.active = null;
		var bytes = renderedMapImage.EncodeToPNG();

		var currentLevelName = Dependencies.Get<LevelMap>().CurrentLevel;
		var currentLevelIndex = Dependencies.Get<LevelMap>().CurrentLevelIndex;
		// The file name is the two-digit level index followed by the level name, for example index
		// 3 gives "03" plus the name.
		File.WriteAllBytes(Application.dataPath + "/../Docs/LevelMaps/" + currentLevelIndex.ToString("00") + currentLevelName + ".png", bytes);
		Destroy(renderedMapImage);

		Debug.Log("Level map written to disk");
	}
}
