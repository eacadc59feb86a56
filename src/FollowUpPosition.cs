/*
 * Every frame, places this object at the target's position plus a fixed offset. Because of
 * ExecuteInEditMode, it also does so in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FollowUpPosition : MonoBehaviour {
	[Header("需要同步位置的物体")]
	public Transform target;
	[Header("偏移位置")]
	public Vector3 Offset = new Vector3(0,0,0);
	// Update is called once per frame
	void Update () {
		// Unity's bool check skips the update when the target is unassigned or destroyed.
		if(target)
		{
			this.transform.position = target.position + Offset;
		}
	}
}
