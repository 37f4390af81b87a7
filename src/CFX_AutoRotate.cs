// It is Used with the effects in the Demo

using UnityEngine;

public class CFX_AutoRotate : MonoBehaviour {
	public Vector3 rotation;
	public Space space = Space.Self;
	
	void  Update (){
		// rotation is degrees per second about each axis, scaled by the frame time.
		transform.Rotate(rotation * Time.deltaTime, space);
	}
}
