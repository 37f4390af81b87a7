using Opsive.ThirdPersonController;
using UnityEngine;

/// <summary>
/// Sits on the player and holds the vehicle the player drives.
/// </summary>
public class DriveVehicle : MonoBehaviour
{
    public GameObject vehicle;

    public VehicleGun getVehicleGun()
    {
        return vehicle ? vehicle.GetComponentInChildren<VehicleGun>() : null;
    }

    public void SetShieldEnabled(bool enabled)
    {
        if (vehicle)
        {
            vehicle.GetComponent<Health>().Invincible = enabled;
        }
    }
}
