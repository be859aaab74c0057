/*
 * Renders the main camera's view through the camera named RenderCam into that camera's render
 * texture. It then copies the pixels into a new Texture2D and shows the result on the PausedBG GUI
 * texture.
 */
using UnityEngine;

public class CameraRender : MonoBehaviour 
{
	public static Texture2D RenderGetImage()
    {
      Camera c = GameObject.Find("RenderCam").GetComponent<Camera>();
      c.enabled = true;
    
      // Takes over the main camera's settings before rendering, but keeps its own target texture
      RenderTexture target = c.targetTexture;
      c.CopyFrom(Camera.main);
      c.targetTexture = target;
      // The active render texture is saved and restored, so ReadPixels reads the camera's target
      // without leaving it active afterwards.
      RenderTexture previousRenderTexture = RenderTexture.active;

      RenderTexture.active = c.targetTexture;
      c.Render();
      Texture2D image = new Texture2D(c.targetTexture.width, c.targetTexture.height);
      image.ReadPixels(new UnityEngine.Rect(0, 0, c.targetTexture.width, c.targetTexture.height), 0, 0);
      image.Apply();
      RenderTexture.active = previousRenderTexture;

      GameObject.Find("PausedBG").GetComponent<GUITexture>().texture = image;
    
      // The camera is switched off again so it renders only when this method asks it to.
      c.enabled = false;
      return image;
   }
}
