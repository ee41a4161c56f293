/// <summary>
/// Draws a character as a four-direction sprite on a quad built at run time, and plays alternating
/// step sounds. Awake builds the quad, its collider and the eight sprite cells, and Start then
/// works out view-test constants (camera-derived ones once, in static fields shared by every
/// instance) before starting the step coroutine. Each frame Update culls the character against the
/// camera's horizontal view and distance, then picks the direction cell from where the camera
/// stands and the phase cell from the coroutine. KnockDown lays the quad flat as a separate object
/// and freezes Update and the steps until StandUp destroys that object and restarts the steps.
/// </summary>
[System.Serializable]
public class BillboardCharacterHandler : UnityEngine.MonoBehaviour
{
	public UnityEngine.Material itsMaterial;
	/// <summary>
	/// Indexed by step phase, 0 or 1; a null entry is skipped silently.
	/// </summary>
	public UnityEngine.AudioClip[] itsStepSound;

	public float itsSoundVolume;

	public float itsPhaseInterval;

	/// <summary>
	/// Fraction of itsPhaseInterval: 0.2 gives an interval between 0.8 and 1.2 times it.
	/// </summary>
	public float itsPhaseSpread;

	public float itsBillboardSize;

	public float itsBillboardScale;

	public float itsOffsetY;

	/// <summary>
	/// Share of 90 degrees used for the front and back cones: 0.5 gives 45 degrees either side of
	/// straight ahead or behind.
	/// </summary>
	public float itsFrontWeight;

	/// <summary>
	/// Set by the first instance to run Start and kept from then on, so later instances use that
	/// camera even if Camera.main changes.
	/// </summary>
	private static UnityEngine.Camera itsCamera;

	private static UnityEngine.Transform itsCameraTransform;

	/// <summary>
	/// These three are camera-derived and computed once; Start scales A and C by each instance's
	/// size into the per-instance fields.
	/// </summary>
	private static float itsViewTestAs;

	private static float itsViewTestBs;

	private static float itsViewTestCs;

	private UnityEngine.Transform itsTransform;

	private UnityEngine.AudioSource itsAudioSource;

	private UnityEngine.GameObject itsBillboard;

	private UnityEngine.Transform itsBillboardTransform;

	private UnityEngine.Renderer itsBillboardRenderer;

	private UnityEngine.GameObject itsKnockDown;

	private UnityEngine.Mesh itsSquareMesh;

	/// <summary>
	/// 0 when the camera is in front, 1 when it is on the local +x side, 2 behind, 3 on the -x
	/// side.
	/// </summary>
	private int itsDirection;

	private int itsPhase;

	private float itsActualInterval;

	/// <summary>
	/// Direction and phase of the cell last shown; -1 forces both to be reapplied.
	/// </summary>
	private int itsUvIndexX;

	private int itsUvIndexY;

	private bool isHideOut;

	private bool isInSight;

	private bool isKnockDown;

	private bool isAudioMute;

	private float itsViewTestA;

	private float itsViewTestB;

	private float itsViewTestC;

	/// <summary>
	/// Awake replaces each of the eight entries with four corner UVs, indexed phase * 4 +
	/// direction.
	/// </summary>
	private UnityEngine.Vector2[][] itsUVsSet;

	public BillboardCharacterHandler()
	{
		this.itsStepSound = new UnityEngine.AudioClip[2];
		this.itsSoundVolume = 1;
		this.itsPhaseInterval = 0.5f;
		this.itsBillboardSize = 1;
		this.itsBillboardScale = 1;
		this.itsFrontWeight = 0.5f;
		this.itsUVsSet = new UnityEngine.Vector2[][]
		{
			new UnityEngine.Vector2[]
			{
				UnityEngine.Vector2.zero
			},
			new UnityEngine.Vector2[]
			{
				UnityEngine.Vector2.zero
			},
			new UnityEngine.Vector2[]
			{
				UnityEngine.Vector2.zero
			},
			new UnityEngine.Vector2[]
			{
				UnityEngine.Vector2.zero
			},
			new UnityEngine.Vector2[]
			{
				UnityEngine.Vector2.zero
			},
			new UnityEngine.Vector2[]
			{
				UnityEngine.Vector2.zero
			},
			new UnityEngine.Vector2[]
			{
				UnityEngine.Vector2.zero
			},
			new UnityEngine.Vector2[]
			{
				UnityEngine.Vector2.zero
			}
		};
	}

	public virtual void Awake()
	{
		{
			UnityEngine.MeshCollider collide = null;
			float half = 0;
			float u = 0;
			float v = 0;
			int index = 0;
			itsTransform = transform;
			itsAudioSource = audio;
			// The billboard is a child quad in its own x-y plane, facing along z, itsBillboardSize
			// wide and high, scaled by itsBillboardScale and raised by itsOffsetY.
			itsBillboard = new UnityEngine.GameObject("Billboard");
			itsBillboardTransform = itsBillboard.transform;
			itsBillboardTransform.parent = itsTransform;
			itsBillboardTransform.localPosition = UnityEngine.Vector3.up * itsOffsetY;
			itsBillboardTransform.localRotation = UnityEngine.Quaternion.identity;
			itsBillboardTransform.localScale = UnityEngine.Vector3.one * itsBillboardScale;
			half = itsBillboardSize / 2;
			itsSquareMesh = ((UnityEngine.MeshFilter)itsBillboard.AddComponent(typeof(UnityEngine.MeshFilter))).mesh;
			itsSquareMesh.vertices = new UnityEngine.Vector3[]
			{
				new UnityEngine.Vector3(-half, -half, 0),
				new UnityEngine.Vector3(half, -half, 0),
				new UnityEngine.Vector3(-half, half, 0),
				new UnityEngine.Vector3(half, half, 0)
			};
			itsSquareMesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
			// The sheet holds 4 directions across and 2 step phases down; set phase * 4 + direction
			// cuts one cell of it.
			for (index = 0; index < 8; index++)
			{
				// Example: index 5 gives u = 1 * 0.25 = 0.25 and v = 0.5 - 1 * 0.5 = 0, so phase 1
				// takes the bottom half and phase 0 (indexes 0 to 3) the top half.
				u = (index % 4) * 0.25f;
				v = 0.5f - (index / 4) * 0.5f;
				itsUVsSet[index] = new UnityEngine.Vector2[]
				{
					new UnityEngine.Vector2(u, v),
					new UnityEngine.Vector2(u + 0.25f, v),
					new UnityEngine.Vector2(u, v + 0.5f),
					new UnityEngine.Vector2(u + 0.25f, v + 0.5f)
				};
			}
			// Cell 0 matches the starting itsUvIndexX and itsUvIndexY of 0, so Update need not
			// reassign it when the first direction is 0.
			itsSquareMesh.uv = itsUVsSet[0];
			itsSquareMesh.RecalculateBounds();
			itsSquareMesh.RecalculateNormals();
			itsBillboardRenderer = (UnityEngine.Renderer)itsBillboard.AddComponent(typeof(UnityEngine.MeshRenderer));
			itsBillboardRenderer.material = itsMaterial;
			// Hidden until Update finds it in sight.
			itsBillboardRenderer.enabled = false;
			collide = (UnityEngine.MeshCollider)itsBillboard.AddComponent(typeof(UnityEngine.MeshCollider));
			collide.sharedMesh = itsSquareMesh;
			// Each character steps at its own pace, itsPhaseInterval spread by up to itsPhaseSpread
			// either way.
			itsActualInterval = itsPhaseInterval * UnityEngine.Random.Range(1 - itsPhaseSpread, 1 + itsPhaseSpread);
		}
	}

	public virtual void Start()
	{
		{
			float halfAngle = 0;
			if (itsCamera == null)
			{
				itsCamera = UnityEngine.Camera.main;
				itsCameraTransform = itsCamera.transform;
				// Horizontal half field of view from the vertical one: fov 60 at aspect 16/9 gives
				// atan(0.577 * 1.778), about 45.7 degrees.
				halfAngle = UnityEngine.Mathf.Atan((UnityEngine.Mathf.Tan(((itsCamera.fieldOfView * UnityEngine.Mathf.Deg2Rad) / 2)) * itsCamera.aspect));
				// Update counts a point as inside the view wedge when z exceeds A + |x| * B; B is
				// the cotangent of the half angle, and moving the wedge back by 0.5 /
				// sin(halfAngle) per unit of size lets a sprite half its size outside the edge
				// still pass.
				itsViewTestAs = (-0.5f / UnityEngine.Mathf.Sin(halfAngle));
				itsViewTestBs = UnityEngine.Mathf.Tan((1.5707964f - halfAngle));
				// Distance at which one world unit covers one pixel of screen height: height 600
				// at fov 60 gives 300 / 0.577, about 520; past size times this the sprite is under
				// a pixel, so Start caps it at the far clip plane.
				itsViewTestCs = ((UnityEngine.Screen.height / 2) / UnityEngine.Mathf.Tan((itsCamera.fieldOfView * UnityEngine.Mathf.Deg2Rad) / 2));
			}
			itsViewTestA = (itsViewTestAs * itsBillboardSize);
			itsViewTestB = itsViewTestBs;
			itsViewTestC = UnityEngine.Mathf.Min((itsViewTestCs * itsBillboardSize), itsCamera.farClipPlane);
			StartCoroutine_Auto(StepSequence());
		}
	}

	private System.Collections.IEnumerator StepSequence()
	{
		// The first step is delayed by a random 0.5 to 1.5 intervals, staggering characters that
		// start together.
		yield return new UnityEngine.WaitForSeconds(itsActualInterval * UnityEngine.Random.Range(0.5f, 1.5f));
		// Setting isKnockDown ends this loop only when it next wakes; StandUp starts a new one.
		while (!isKnockDown)
		{
			// Toggles 0 and 1, so the first step shows phase 1 and plays itsStepSound[1].
			itsPhase = (itsPhase != 0 ? 0 : 1);
			if (!isAudioMute && itsStepSound[itsPhase] != null)
			{
				itsAudioSource.PlayOneShot(itsStepSound[itsPhase], itsSoundVolume);
			}
			yield return new UnityEngine.WaitForSeconds(itsActualInterval);
		}
	}

	public virtual void Update()
	{
		{
			if (isKnockDown)
			{
				return;
			}
			UnityEngine.Vector3 viewPosition = default(UnityEngine.Vector3);
			UnityEngine.Vector3 cameraPosition = default(UnityEngine.Vector3);
			float angle = 0;
			float frontLimit = 0;
			bool isVisible = false;
			if (!isHideOut)
			{
				// Camera space, with x across the view and z straight ahead; height is not tested.
				viewPosition = itsCameraTransform.InverseTransformPoint(itsTransform.position);
				if (!(itsViewTestA + UnityEngine.Mathf.Abs(viewPosition.x) * itsViewTestB >= viewPosition.z))
				{
					isVisible = viewPosition.z < itsViewTestC;
				}
			}
			if (isVisible)
			{
				// Camera in the character's own space; its x and z give the horizontal angle from
				// the character's forward, 0 to 180 degrees.
				cameraPosition = itsTransform.InverseTransformPoint(itsCameraTransform.position);
				angle = UnityEngine.Vector2.Angle(UnityEngine.Vector2.up, new UnityEngine.Vector2(cameraPosition.x, cameraPosition.z));
				// Two degrees of hysteresis: with weight 0.5 the limit is 47 while facing front or
				// back and 43 while showing a side, so a camera at 45 degrees keeps whichever
				// direction it had.
				frontLimit = ((90 * itsFrontWeight) + (!((itsDirection == 0) || itsDirection == 2) ? (-2) : 2));
				if (angle < frontLimit)
				{
					itsDirection = 0;
				}
				else if (180 - frontLimit < angle)
				{
					itsDirection = 2;
				}
				else if (0 < cameraPosition.x)
				{
					itsDirection = 1;
				}
				else
				{
					itsDirection = 3;
				}
				if (!isInSight)
				{
					isInSight = true;
					itsBillboardRenderer.enabled = true;
				}
				if (itsUvIndexX != itsDirection)
				{
					// Turns the quad 90 degrees per direction around y from the character's own
					// rotation, only when the direction changes.
					itsBillboardTransform.eulerAngles = itsTransform.eulerAngles + UnityEngine.Vector3.up * 90 * itsDirection;
				}
				// The mesh UVs are rewritten only when the cell differs from the one last shown.
				if (itsUvIndexX != itsDirection || itsUvIndexY != itsPhase)
				{
					itsSquareMesh.uv = itsUVsSet[itsPhase * 4 + itsDirection];
				}
				itsUvIndexX = itsDirection;
				itsUvIndexY = itsPhase;
			}
			else if (isInSight)
			{
				isInSight = false;
				itsBillboardRenderer.enabled = false;
				// No direction or phase equals -1, so the next visible frame reapplies both
				// rotation and UVs.
				itsUvIndexX = -1;
				itsUvIndexY = -1;
			}
		}
	}

	public virtual void CheckGround(float theBaseHeight)
	{
		{
			UnityEngine.Collider[] collides = null;
			float refHeight = 0;
			{
				refHeight = theBaseHeight;
				// Looks at ground level under the character, radius half the sprite size, for
				// other knocked-down quads; needs itsKnockDown already set, as KnockDown does.
				collides = UnityEngine.Physics.OverlapSphere(new UnityEngine.Vector3(itsTransform.position.x, 0, itsTransform.position.z), 0.5f * itsBillboardSize);
				if (collides != null)
				{
					foreach (UnityEngine.Collider collide in collides)
					{
						if (collide.gameObject != itsKnockDown && collide.gameObject.name == "KnockDown")
						{
							refHeight = UnityEngine.Mathf.Max(refHeight, collide.transform.position.y);
						}
					}
				}
				UnityEngine.Vector3 position = itsKnockDown.transform.position;
				// Sits 0.001 above the highest one found, so a quad at 0.001 puts this one at
				// 0.002 and they stack.
				position.y = refHeight + 0.001f;
				itsKnockDown.transform.position = position;
			}
		}
	}

	/// <summary>
	/// Lays the billboard flat as a root object of its own named "KnockDown", on its back for 1 and
	/// on its face for -1, stops the steps and gives the object to the caller.
	/// </summary>
	public virtual UnityEngine.GameObject KnockDown(int theDirection)
	{
		{
			// Update returns early from now on and the step loop ends on its next wake.
			isKnockDown = true;
			itsKnockDown = itsBillboard;
			itsKnockDown.name = "KnockDown";
			itsBillboardTransform.parent = null;
			// Pitches the quad by -90 * theDirection degrees about x while keeping the character's
			// yaw.
			itsBillboardTransform.eulerAngles = new UnityEngine.Vector3(-90 * theDirection, itsTransform.eulerAngles.y, 0);
			itsSquareMesh.uv = itsUVsSet[0];
			// Update no longer runs its visibility test, so the flat quad is shown regardless of
			// the view.
			itsBillboardRenderer.enabled = true;
			CheckGround(0);
			return itsKnockDown;
		}
	}

	public virtual void StandUp()
	{
		{
			if (itsKnockDown != null)
			{
				UnityEngine.Object.Destroy(itsKnockDown);
			}
			isKnockDown = false;
			StartCoroutine_Auto(StepSequence());
		}
	}

	public virtual void HideOut(bool theValue)
	{
		// While true, Update treats the character as out of sight and hides it once.
		isHideOut = theValue;
	}

	public virtual void SetAudioMute(bool theValue)
	{
		// Mutes only the step sounds played by the coroutine.
		isAudioMute = theValue;
	}
}
