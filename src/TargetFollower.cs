/*
 * Every frame, copies the target's x, y or both onto this object per followDirection, keeping its
 * own z and any unfollowed axis; without a target it does nothing.
 */
using UnityEngine;

public class TargetFollower : MonoBehaviour {

	[SerializeField] private Transform target;
	[SerializeField] private Direction followDirection;

	void Update () {
		if (target != null) {
			transform.position = new Vector3(followDirection == Direction.Horizontal || followDirection == Direction.Both ? target.position.x : transform.position.x, 
				followDirection == Direction.Vertical || followDirection == Direction.Both ? target.position.y : transform.position.y, 
				transform.position.z);
		}

	}
}
