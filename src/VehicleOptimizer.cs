/*
 * Freezes a non-player vehicle while its renderer is off screen. Becoming invisible makes the root
 * rigidbody kinematic and disables its driving, AI and explosion components, and becoming visible
 * reverses that.
 */
using UnityEngine;

public class VehicleOptimizer : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		if (!GetComponent<Renderer>().isVisible)
		{
			SetVehicleActive (false);
		}
	}

	void OnBecameVisible()
	{
		SetVehicleActive (true);
	}

	void OnBecameInvisible()
	{
		SetVehicleActive (false);
	}

	void SetVehicleActive (bool active)
	{
		
		Transform _root = transform.root;

		// Vehicles with Player status are never toggled.
		if (_root.GetComponent<AIVehicle>().vehicleStatus != VehicleStatus.Player)
		{
			_root.GetComponent<Rigidbody> ().isKinematic = !active;
			_root.GetComponent<CarComponents> ().enabled = active;
			_root.GetComponent<AIVehicle> ().enabled = active;
			_root.GetComponent<VehicleControl> ().enabled = active;
			_root.GetComponent<ExplodeCar> ().enabled = active;
		}
	}
}
