/*
 * Casts a ray from the centre of the camera's view each frame and turns what it hits into
 * per-object SS events: Focus and Blur as the gaze enters and leaves an object, and Press, Down
 * and Leave as the left button goes down, is held and is released. A focused object may reply with
 * a dwell time that drives a shrinking focus circle, and a crosshair is placed on the hit point.
 * SetCloseUp moves the grandparent toward a point with raycasting held off by a flag lock until it
 * arrives, and the close-up ends once the parent turns more than 75 degrees away.
 */
using UnityEngine;
using System.Collections;

public class InteractiveCamera : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to be enabled and cleared only when that instance is disabled; no
	/// other camera takes over until its own OnEnable runs again.
	/// </summary>
	public static InteractiveCamera currUICam;

	/// <summary>
	/// Each instance adds itself in Awake and removes itself in OnDestroy.
	/// </summary>
	public static ArrayList uiCameras = new ArrayList();

	public bool showDebug;

	public LayerMask detectLayer;
	public Renderer focusCircle;

	public GameObject crosshair;

	public GameObject rootObj;

	/// <summary>
	/// The object moved during a close-up; Awake sets it to the camera's grandparent.
	/// </summary>
	GameObject translateObj;

	Vector3 crosshairOrigLocalPos;
	Vector3 crosshairOrigLocalScale;

	Vector3 focusCircleOrigScale;
	/// <summary>
	/// focusTime is the dwell time the focused object reported and focusTimer counts up to it; a
	/// focusTime of zero means no dwell indicator.
	/// </summary>
	float focusTimer = 0.0f;
	float focusTime = 0.0f;

	Camera currCam;
	GameObject currObj;
	GameObject focusObj;
	/// <summary>
	/// The object under a held press, so a Leave can be sent when the gaze moves off it.
	/// </summary>
	GameObject pressObj;
	GameObject targetObj;
	
	Vector3 origPos;
	Vector3 targetPos;

	/// <summary>
	/// bCloseUp covers moving into and holding a close-up, bCloseDown the move back; UpdatePosition
	/// only moves while one is set.
	/// </summary>
	bool bCloseUp = false;
	bool bCloseDown = false;

	Vector3 closeupPos = Vector3.zero;
	Vector3 closeupDir = Vector3.zero;

	/// <summary>
	/// Raycasting stays off while this holds any flag.
	/// </summary>
	StringFlag locker = new StringFlag();

	bool rayCast = true;

	bool inventoryEnabled = true;

	void OnEnable(){
		if (currUICam == null) {
			currUICam = this;
		}
	}

	void OnDisable(){
		if (currUICam == null) {
			return;
		}

		if (currUICam == this){
			currUICam = null;
		}
	}

	/// <summary>
	/// Ignored while a close-up is active. Records the current position to return to and the
	/// approach direction, and the close-up lock stops raycasting until UpdatePosition arrives.
	/// </summary>
	public void SetCloseUp(GameObject _targetObj, Vector3 _targetPos) {
		if (bCloseUp == true) {
			return;
		}

		targetObj = _targetObj;
        ColliderLocker.Lock(targetObj, "InteractiveCamera-Close-Up", true);

		origPos = translateObj.transform.position;

		bCloseUp = true;

		closeupDir = _targetPos - translateObj.transform.position;

		closeupPos = targetPos = _targetPos;

		Lock ("InteractiveCamera-Close-Up");

		// A point more than 0.5 units below the camera sets the crouch flag, e.g. camera y 1.6 and
		// target y 1.0 gives 0.6.
		if (currCam.transform.position.y - targetPos.y > 0.5f) {
			AutoCrouch.isCrouch = true;
		}
	}
	
	/// <summary>
	/// Undoes SetCloseUp and sets bCloseDown so UpdatePosition carries the object back to the
	/// stored position. The Inventory-Disable broadcast is also heard by OnInventoryDisable,
	/// registered in Awake.
	/// </summary>
	void LeaveCloseUp() {

		if(inventoryEnabled) {
			SS.EventManager.Broadcast("Inventory-Disable", this, true);
		}

        ColliderLocker.Unlock(targetObj, "InteractiveCamera-Close-Up", true);

		targetPos = origPos;
		targetObj = null;

		bCloseUp = false;
		bCloseDown = true;

		AutoCrouch.isCrouch = false;
	}

	void UpdateCloseUp() {
		if (bCloseUp == false) {
			return;
		}

		// Compares the parent's facing with the original approach direction, so turning aside past
		// 75 degrees ends the close-up.
		if (Vector3.Angle (rootObj.transform.forward, closeupDir) > 75f) {
			LeaveCloseUp();
		}
	}

	void UpdatePosition() {
		if (bCloseUp == false && bCloseDown == false) {
			return;
		}

		// Moves at most 0.7 units per second toward targetPos.
		translateObj.transform.position = Vector3.MoveTowards(translateObj.transform.position,
		                                            targetPos,
		                                            Time.deltaTime * 0.7f);

		// Within 1 cm it snaps onto the target and drops the close-up lock; bCloseUp stays set, so
		// the close-up holds until UpdateCloseUp ends it.
		if ((translateObj.transform.position - targetPos).magnitude < 0.01f) {
            if (bCloseDown)
            {
                bCloseDown = false;
            }

			translateObj.transform.position = targetPos;

			Unlock("InteractiveCamera-Close-Up");
		}
	}

	public void Lock(string flag) {
		locker.AddFlag (flag);
		rayCast = false;
	}

	/// <summary>
	/// Raycasting resumes only when the last flag is gone; removing one of two flags keeps it off.
	/// </summary>
	public void Unlock(string flag) {
		locker.RemoveFlag (flag);
		if (locker.IsEmpty ()) {
			rayCast = true;
		}
	}

	void OnInventoryDisable(string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
		if (paramBool == true) {
			inventoryEnabled = false;
		}
	}

	void OnInventoryEnable(string eventID, Object origSrc, bool paramBool, string paramString, ref object paramRef, params object[] paramExtra) {
		if (paramBool == true) {
			inventoryEnabled = true;
		}
	}

	void Awake(){
		currCam = GetComponent<Camera> ();

		// Expects the camera two levels under the moved object: the parent is the rotating root
		// and the grandparent is translated.
		translateObj = transform.parent.parent.gameObject;

		if (translateObj == null) {
			translateObj = this.gameObject;
		}

		rootObj = transform.parent.gameObject;

		if (rootObj == null) {
			rootObj = this.gameObject;
		}

		// SetCloseUp overwrites these before UpdatePosition uses them.
		origPos = rootObj.transform.position;
		targetPos = origPos;

		uiCameras.Add (this);

		SS.EventManager.AddEventListener ("Inventory-Disable", OnInventoryDisable);
		SS.EventManager.AddEventListener ("Inventory-Enable", OnInventoryEnable);

	}

	void OnDestroy(){
		uiCameras.Remove(this);

		SS.EventManager.RemoveEventListener ("Inventory-Disable", OnInventoryDisable);
		SS.EventManager.RemoveEventListener ("Inventory-Enable", OnInventoryEnable);
	}

	// Use this for initialization
	void Start () {
		if (crosshair != null) {
			crosshairOrigLocalPos = crosshair.transform.localPosition;
			crosshairOrigLocalScale = crosshair.transform.localScale;
		}

		if (focusCircle != null) {
			focusCircleOrigScale = focusCircle.transform.localScale;
			focusCircle.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Fetched again in case Awake found no Camera; a missing or disabled camera skips all
		// processing, close-up motion included.
		if (currCam == null) {
			currCam = GetComponent<Camera> ();
		}

		if (currCam == null || currCam.enabled == false) {
			return;
		}

		UpdatePosition ();

		UpdateCloseUp ();

		object retParam = null;

		currObj = null;

		// Viewport point (0.5, 0.5) is the screen centre, so the ray follows the view direction.
		Ray ray = currCam.ViewportPointToRay (Vector3.one * 0.5f);

		Debug.DrawRay (ray.origin, ray.direction*1000);

		RaycastHit hit;

		if (rayCast == true && Physics.Raycast (ray, out hit, 1000f, detectLayer.value) == true) {
			currObj = hit.collider.gameObject;

			if(crosshair != null){
				crosshair.transform.position = hit.point;
				// Scale grows with hit distance over the original local offset: with an offset of
				// 2 units, a hit 4 units away doubles the scale, keeping the crosshair's apparent
				// size.
				crosshair.transform.localScale = crosshairOrigLocalScale * (Vector3.Distance(currCam.transform.position, hit.point) / crosshairOrigLocalPos.magnitude );
			}
		}
		else {
			if(crosshair != null){
				crosshair.transform.localPosition = crosshairOrigLocalPos;
				crosshair.transform.localScale = crosshairOrigLocalScale;
			}
		}

		if (currObj == null){
			if(focusCircle != null) { 
				focusCircle.enabled = false;
				focusTimer = 0.0f;
				focusTime = 0.0f;
			}
		}

		// Runs only when the target changes: Blur to the old object, then Focus to the new one.
		if (focusObj != currObj) {
			// Unfocus Object
			if (focusObj != null) {

                SS.EventManager.SendObjectEvent (focusObj, "InteractiveCamera-Blur", this, true, null, ref retParam);

				focusTime = 0.0f;
				focusTimer = 0.0f;
			}

			// Focus Object
			if (currObj != null) {
				float retTime = 0.0f;
				// Boxed so a Focus handler can return its dwell time through the ref parameter;
				// the unbox cast needs that reply to be a float.
				object _retTime = retTime;

				SS.EventManager.SendObjectEvent (currObj, "InteractiveCamera-Focus", this, true, null, ref _retTime);

				retTime = (float)_retTime;

				focusTime = retTime;
				focusTimer = 0.0f;
			}

			focusObj = currObj;
		}

		// While held, a change of target sends Leave to the old object and Press to the new;
		// staying on one object sends Down every frame.
		if (Input.GetMouseButtonDown(0)) {
			if (currObj != null) {
				pressObj = currObj;

				SS.EventManager.SendObjectEvent (currObj, "InteractiveCamera-Press", this, true, null, ref retParam);
			}
		} else if(Input.GetMouseButtonUp(0)) {
			// A release with nothing in view sends nothing, so pressObj stays set until the idle
			// branch below sends it Leave.
			if (currObj != null) {
				pressObj = null;
				SS.EventManager.SendObjectEvent (currObj, "InteractiveCamera-Press", this, false, null, ref retParam);
			}
		}else if (Input.GetMouseButton (0)) {
			if (currObj != pressObj) {
				if(pressObj != null){
					SS.EventManager.SendObjectEvent (pressObj, "InteractiveCamera-Leave", this, true, null, ref retParam);
				}

				pressObj = currObj;

				if(currObj != null) {
					SS.EventManager.SendObjectEvent (currObj, "InteractiveCamera-Press", this, true, null, ref retParam);
				}
			} else {
				if(currObj != null) {
					SS.EventManager.SendObjectEvent (currObj, "InteractiveCamera-Down", this, true, null, ref retParam);
				}
			}
		} else {
			if (currObj == null) {
				if (pressObj != null) {
					SS.EventManager.SendObjectEvent (pressObj, "InteractiveCamera-Leave", this, true, null, ref retParam);
					pressObj = currObj;
				}
			}
		}

		// The circle shrinks from 9 times to 1 times its original scale as focusTimer runs to
		// focusTime, then hides and the timer resets; dwell times over a second keep it hidden for
		// the first second. E.g. focusTime 2 and focusTimer 1.5 give 8 × 0.25 + 1 = 3 times.
		if (focusTime > 0) {
			if (focusTimer >= focusTime) {
				if (focusCircle != null && focusCircle.enabled == true){
					focusCircle.enabled = false;
				}
			
				focusTimer = 0.0f;
				focusTime = 0.0f;
			} else {
				if (focusCircle != null) {
					if (focusTime > 1.0f && focusTimer < 1.0f) {
						focusCircle.enabled = false;
					} else {
						focusCircle.enabled = true;
					}

					focusCircle.transform.localScale = focusCircleOrigScale * (8.0f * (1.0f - Mathf.Clamp01(focusTimer / focusTime)) + 1.0f);
				}

				focusTimer += Time.deltaTime;
			}
		}
		else {
			if(focusCircle != null) { 
				focusCircle.enabled = false;
			}
		}
	}
}
