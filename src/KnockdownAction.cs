/*
 * Reacts to an explosion push. A resting body gets an upward-biased impulse 0.5 above its origin,
 * a random spin and one score point. A body already moving only gets a smaller push and scores
 * nothing.
 */
using UnityEngine;

[System.Serializable]
public class KnockdownAction : MonoBehaviour
{
	public virtual void OnExplosion(Vector3 thePower)
	{
		if (rigidbody.IsSleeping())
		{
			rigidbody.AddForceAtPosition(((thePower + (Vector3.up * thePower.magnitude)) * 15), (transform.position + (Vector3.up * 0.5f)), ForceMode.Impulse);
			rigidbody.AddTorque((Random.insideUnitSphere.normalized * (thePower.magnitude * 5)), ForceMode.Impulse);
			((GameScoreProbe)GetComponent(typeof(GameScoreProbe))).IncreaseScore(1);
		}
		else
		{
			rigidbody.AddForce((thePower * 10), ForceMode.Impulse);
		}
	}
}
