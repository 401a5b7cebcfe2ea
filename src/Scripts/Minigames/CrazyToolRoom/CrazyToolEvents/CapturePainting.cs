/*
 * Renders the art camera once, at the end of a frame, into a temporary 200x200 render texture. It
 * then copies those pixels into a reused texture and shows that texture on the renderer's shared
 * material.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class CapturePainting : MonoBehaviour
{
	public Camera artCamera;
	public Renderer renterer;

	private Texture2D screenShot;

	private const int resWidth = 200;
	private const int resHeight = 200;

	public void Capture()
	{
		StartCoroutine(UpdateTexture());
	}

	private IEnumerator UpdateTexture()
	{
		yield return new WaitForEndOfFrame();

        RenderTexture renderTexture = new RenderTexture(resWidth, resHeight, 24);
		artCamera.targetTexture = renderTexture;
		// The texture is created on the first capture and reused afterwards, so each capture
		// overwrites the same pixels.
		if (screenShot == null) screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);

		artCamera.Render();

		RenderTexture.active = renderTexture;
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		screenShot.Apply();

		artCamera.targetTexture = null;
		RenderTexture.active = null; 
		
		Destroy(renderTexture);
		renterer.sharedMaterial.mainTexture = screenShot;
	}
}
