/*
 * Polls the sibling EnemyEye and sets or clears the chase target on the sibling EnemyMotor. After
 * a fixed 10 second wait, Start loops forever between searching every 0.2 s and rechecking every
 * second while chasing.
 */
using System.Collections;
using UnityEngine;

public class GobkingBehaviour : MonoBehaviour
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

		yield return (new WaitForSeconds(10));
		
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
				yield return new WaitForSeconds(1);
				
				theTarget = itsEnemyEye.GetTarget();
				// One failed check ends the chase; SetChaseTarget is called only when the state
				// flips.
				if(!theTarget)
				{
					isEnemyInSight = false;
					itsEnemyMotor.SetChaseTarget(null);
				}
			}
		}
	}
	
}
