// This scripts destroys the gameobject when all children died, disappear if in this case

using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{	
	void Update()
	{
		// Checked every frame; a parent spawned with no children is destroyed at once.
		if( transform.childCount == 0 )
			Object.Destroy( gameObject );
	}
}
