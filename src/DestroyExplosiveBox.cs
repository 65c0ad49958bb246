using UnityEngine;

public class DestroyExplosiveBox : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Removes the explosion effect after one second of scaled time.
		Invoke("DestroyObject", 1f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void DestroyObject()
	{
		Destroy(gameObject);
	}
}
