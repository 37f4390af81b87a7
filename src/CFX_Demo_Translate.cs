//Move projectile in the demo scene

using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
	public bool gravity = false;
	public float speed = 30;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;
	
	private Vector3 dir;
	
	// Use this for initialization
	void Start ()
	{
		// rotation masks which axes get a random angle: the default forward keeps only z.
		dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Moves along the local axis, so the random start rotation sets the path.
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
}
