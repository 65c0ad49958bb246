/*
 * Places this object at the main camera's x and y, and pulls it back along z so a view FWidth
 * units wide fits the screen.
 */
using UnityEngine;

public class CameraSetup : MonoBehaviour {
	
	public float FWidth = 9;
	// Use this for initialization
	void Start () {
		var distance = FWidth / Screen.width * Screen.height;
		distance = distance / (2.0f * Mathf.Tan(0.5f * Camera.main.fieldOfView * Mathf.Deg2Rad));
		var position = Camera.main.transform.position;
		position.z = -distance;
		transform.position = position;
	}
}
