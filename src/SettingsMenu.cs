/*
 * Copies FP_CameraLook's sensitivity and smoothing into two sliders at start, and writes the
 * slider values back on ApplySensitivity, which also hides confirmPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour {
	public Slider slider;
	public Slider slider2;
	public GameObject cameraLookObject;
	public GameObject unusedPanel;
	public GameObject confirmPanel;

	void Start () {
		slider.value = cameraLookObject.GetComponent<FP_CameraLook> ().LookSensitivity;
		slider2.value = cameraLookObject.GetComponent<FP_CameraLook> ().Smooth;

	}
	

	void Update () {
	

	}

	public void ApplySensitivity(){

		cameraLookObject.GetComponent<FP_CameraLook> ().LookSensitivity = slider.value;
		cameraLookObject.GetComponent<FP_CameraLook> ().Smooth = slider2.value;
		confirmPanel.SetActive(false);

	}

	public void ResetDefaults(){
		// The values FP_CameraLook starts with; they reach the camera with ApplySensitivity.
		slider.value = 5f;
		slider2.value = 0.1f;
	}

	public void LoadMainMenu(){
		// Application.LoadLevel loads by scene name, so "mian" must match a scene in the build.
		Application.LoadLevel("mian");
	}
}
