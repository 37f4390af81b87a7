// Stand-in for the vehicle physics and traffic asset: car and bike controllers with the upgrades
// this game applies, the traffic AI's status and the parts the optimizer switches off.
using UnityEngine;

public abstract class VehicleUpgrades : MonoBehaviour
{
    public float power = 100;
    public float damage = 100;

    /// <summary>Raises the engine power by the percent.</summary>
    public void UpgradePower(float percent)
    {
        power += power * percent / 100;
    }

    /// <summary>Raises the damage done on impact by the percent.</summary>
    public void UpgradeDamage(float percent)
    {
        damage += damage * percent / 100;
    }
}

public class VehicleControl : VehicleUpgrades
{
}

public class BikeControl : VehicleUpgrades
{
}

public enum VehicleStatus { Player, AI }

public class AIVehicle : MonoBehaviour
{
    public VehicleStatus vehicleStatus = VehicleStatus.AI;
}

public class CarComponents : MonoBehaviour
{
}

public class ExplodeCar : MonoBehaviour
{
}
