/*
 * Sends CallMessage to SendTarget by name, doing nothing when no target is set.
 */
using UnityEngine;

public class EventAnimExit : MonoBehaviour {

	public GameObject SendTarget;
	public string CallMessage;

	public void ExitAnim () {
		if (SendTarget == null) {
			return;
		}
		SendTarget.SendMessage (CallMessage);
	}
}
