using UnityEngine;

/// <summary>
/// While isCrouch is set, lowers this transform by crouchHeight; it rises back when cleared.
/// </summary>
public class AutoCrouch : MonoBehaviour {
	public static bool isCrouch;

	public float crouchHeight = 0.5f;
	public float speed = 1.0f;

	Vector3 standPos;

	void Start() {
		standPos = transform.localPosition;
	}

	void Update() {
		Vector3 targetPos = isCrouch ? standPos + Vector3.down * crouchHeight : standPos;
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, Time.deltaTime * speed);
	}
}
