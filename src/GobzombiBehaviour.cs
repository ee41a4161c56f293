/*
 * Polls the sibling EnemyEye and sets or clears the chase target on the sibling EnemyMotor. After
 * a start delay, Start alternates forever between a search loop every 0.2 s and a chase loop every
 * 0.5 s.
 */
using System.Collections;
using UnityEngine;

public class GobzombiBehaviour : MonoBehaviour
{
	
	EnemyMotor itsEnemyMotor;
	EnemyEye   itsEnemyEye;
	
	bool isEnemyInSight;

	public void Awake()
	{
		itsEnemyMotor = (EnemyMotor)GetComponent(typeof(EnemyMotor));
		itsEnemyEye   = (EnemyEye)  GetComponent(typeof(EnemyEye));
		
		isEnemyInSight = false;
	}

	public IEnumerator Start()
	{
		GameObject theTarget = null;

		// Random.Range(0, 1) on ints excludes the upper bound and yields 0, so the delay is 5
		// seconds.
		yield return (new WaitForSeconds(5 + Random.Range(0, 1)));
		
		while(true)
		{
			while(!isEnemyInSight)
			{
				yield return new WaitForSeconds(0.2f);

				theTarget = itsEnemyEye.GetTarget();
				if(theTarget)
				{
					isEnemyInSight = true;
					itsEnemyMotor.SetChaseTarget(theTarget);
				}
			}
			
			while(isEnemyInSight)
			{
				yield return new WaitForSeconds(0.5f);
				
				theTarget = itsEnemyEye.GetTarget();
				if(!theTarget)
				{
					isEnemyInSight = false;
					itsEnemyMotor.SetChaseTarget(null);
				}
			}
		}
	}
	
}
