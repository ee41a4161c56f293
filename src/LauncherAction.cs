/*
 * Lets the player hold and throw grenades from a hand-held launcher with the mouse. OnMouseDown
 * spawns a grenade at the clicked point, parented to the launcher, and holding scrolls a texture
 * on the second material over itsHoldLimit seconds. Mouse release, damage or the launcher being
 * hidden all go through ReleaseGrenade. ReleaseGrenade hands the grenade to physics and starts its
 * timer. Update hides the launcher while it is asleep or touching non-player geometry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class LauncherAction : MonoBehaviour
{
	public	GameObject	itsGrenade;
	public	float		itsMaxSpeed;
	public	float		itsHoldLimit;
	public	float		itsGrenadeTime;
	
	private Transform		itsTransform;
	private Renderer		itsRenderer;
	private Collider		itsCollider;
	private CharacterController	itsCharacterController;
	private bool			isMouseDown;
	private GameObject		itsHoldGrenade;
	private Vector3			itsHoldPosition;
	private float			itsHoldTime;
	private float			itsDisplayOffset;
	private int				itsSleepLevel;
	private bool			isEnable;
	
	public virtual void Awake()
	{
		itsTransform = transform;
		itsRenderer = renderer;
		itsCollider = collider;
		isMouseDown = false;
		itsDisplayOffset = 0.5f;
		// The level starts at 1, so the launcher stays hidden until ChangeSleepLevel sets it to 0
		// or below.
		itsSleepLevel = 1;
		isEnable = false;
	}
	
	public virtual void Start()
	{
		itsCharacterController = (CharacterController)itsTransform.root.GetComponent(typeof(CharacterController));
	}
	
	public virtual void Update()
	{
		Collider[] theColliders = null;
		bool theSleepFlag = default(bool);
		theSleepFlag = 0 < itsSleepLevel;
		// Any solid collider within 0.25 whose root is not tagged "Player" hides the launcher.
		theColliders = Physics.OverlapSphere(itsTransform.position, 0.25f);
		if (theColliders != null)
		{
			foreach (Collider theCollider in theColliders)
			{
				if ((!theCollider.isTrigger && (theCollider.transform.root.tag != "Player")))
				{
					theSleepFlag = true;
				}
			}
		}
		if (theSleepFlag)
		{
			if (isEnable)
			{
				itsCollider.enabled = false;
				itsRenderer.enabled = false;
				isEnable = false;
			}
		}
		else
		{
			if (!isEnable)
			{
				itsCollider.enabled = true;
				itsRenderer.enabled = true;
				isEnable = true;
			}
		}
		if ((isEnable && (!isMouseDown && (Input.GetButtonDown("SwitchHand") && !Input.GetButtonDown("Void")))))
		{
			itsTransform.localPosition = new Vector3((itsTransform.localPosition.x * -1), itsTransform.localPosition.y, itsTransform.localPosition.z);
		}
	}
	
	public virtual void OnMouseDown()
	{
		RaycastHit theHitInfo = default(RaycastHit);
		if (itsCollider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out theHitInfo, 2))
		{
			// The grab point is stored 0.06 below the hit in launcher space, so the grenade keeps
			// its place as the launcher moves.
			itsHoldPosition = itsTransform.InverseTransformPoint(theHitInfo.point) + (Vector3.up * -0.06f);
			itsHoldGrenade = (GameObject)UnityEngine.Object.Instantiate(itsGrenade, itsTransform.TransformPoint(itsHoldPosition), itsTransform.rotation);
			itsHoldGrenade.transform.parent = transform;
			itsHoldTime = Time.time;
		}
		isMouseDown = true;
	}
	
	public virtual void OnMouseDrag()
	{
		if (itsHoldGrenade)
		{
			if (isEnable)
			{
				if ((0 < itsDisplayOffset))
				{
					// The offset falls linearly from 0.5 to 0 over itsHoldLimit; with a 2 s limit
					// it is 0.25 after 1 s. After it reaches 0, the texture is no longer updated.
					itsRenderer.materials[1].mainTextureOffset = new Vector2(itsRenderer.materials[1].mainTextureOffset.x, (itsDisplayOffset = (Mathf.Max((1 - ((Time.time - itsHoldTime) / itsHoldLimit)), 0) * 0.5f)));
				}
			}
			else
			{
				ReleaseGrenade(0);
			}
		}
	}
	
	public virtual void OnMouseUp()
	{
		if (itsHoldGrenade)
		{
			// Speed grows linearly up to itsMaxSpeed at itsHoldLimit and is then capped; for
			// example, a max of 10 and a limit of 2 give 2.5 after 0.5 s.
			ReleaseGrenade((itsMaxSpeed * Mathf.Min(((Time.time - itsHoldTime) / itsHoldLimit), 1)));
		}
		isMouseDown = false;
	}
	
	public virtual void OnDamage(float theDamage)
	{
		if (itsHoldGrenade)
		{
			ReleaseGrenade(0);
		}
	}
	
	private void ReleaseGrenade(float theLaunchSpeed)
	{
		Rigidbody theGrenadeRigidbody = null;
		itsHoldGrenade.transform.parent = null;
		theGrenadeRigidbody = itsHoldGrenade.rigidbody;
		theGrenadeRigidbody.isKinematic = false;
		theGrenadeRigidbody.useGravity = true;
		theGrenadeRigidbody.AddForce(itsCharacterController.velocity, ForceMode.VelocityChange);
		if (0 < theLaunchSpeed)
		{
			// The throw direction is the launcher-space vector from (0, 7, 2.2) to the grab point,
			// normalized, so it shifts slightly with where the grenade was grabbed.
			theGrenadeRigidbody.AddForce((itsTransform.TransformDirection((itsHoldPosition - new Vector3(0, 7, 2.2f))).normalized * theLaunchSpeed), ForceMode.Impulse);
		}
		((GrenadeAction)itsHoldGrenade.GetComponent(typeof(GrenadeAction))).StartCoroutine_Auto(((GrenadeAction)itsHoldGrenade.GetComponent(typeof(GrenadeAction))).ReleaseGrenade(itsGrenadeTime));
		itsHoldGrenade = null;
		itsRenderer.materials[1].mainTextureOffset = new Vector2(itsRenderer.materials[1].mainTextureOffset.x, (itsDisplayOffset = 0.5f));
	}
	
	public virtual void ChangeSleepLevel(int theLevel)
	{
		itsSleepLevel = theLevel;
	}
}
