/*
 * Asks for webcam permission, then streams the first listed camera, requesting 400×300 at 15 fps.
 * On each GUI pass it draws the stream into the top-left 400×300 rectangle, scaled to fit.
 */
using UnityEngine;
using System.Collections;

public class CameraFeed : MonoBehaviour {
	public WebCamTexture cameraTexture;
	private bool isPlay;
	public string cameraName = string.Empty;
	public GameObject displayObject;
	void Start () {
		StartCoroutine(RequestCamera());
	}
	
	void Update () {
	
	}

	IEnumerator RequestCamera(){
		yield return Application.RequestUserAuthorization( UserAuthorization.WebCam);
		if (Application.HasUserAuthorization (UserAuthorization.WebCam)) {
			WebCamDevice[] devices = WebCamTexture.devices;
			if (devices.Length > 0) {
				cameraName = devices[0].name;
				cameraTexture = new WebCamTexture(cameraName,400,300,15);
				cameraTexture.Play();
				// isPlay stays false when permission is refused or no camera is listed, so OnGUI
				// and OnDestroy leave the texture alone.
				isPlay=true;
			}
		}
	}

	// Releases the camera when the object goes, with its scene.
	void OnDestroy(){
		if (isPlay) {
			cameraTexture.Stop();
		}
	}

	void OnGUI(){
		if (isPlay) {
			GUI.DrawTexture(new Rect(0,0,400,300),cameraTexture,ScaleMode.ScaleToFit);
		}
	}
}
