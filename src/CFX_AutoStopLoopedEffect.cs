// This scripts automatically stop looping particle systems after effectDuration

using UnityEngine;

/// <summary>
/// Counts effectDuration down from each enable and, when it reaches zero, stops the particle system
/// with its children and disables any CFX_Demo_Translate on the same object.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;
	
	private float d;
	
	void OnEnable()
	{
		d = effectDuration;
	}
	
	void Update()
	{
		// Once d is at or below zero this is skipped, so the stop runs once per enable.
		if (d > 0f)
		{
			d -= Time.deltaTime;
			
			if (d <= 0)
			{
				GetComponent<ParticleSystem> ().Stop(true);
				
				CFX_Demo_Translate move = gameObject.GetComponent<CFX_Demo_Translate>();
				if (move != null)
				{
					move.enabled = false;
				}
			}
		}
	}
}
