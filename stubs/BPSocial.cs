// Stand-in for the Facebook wrapper (BPSocial): no one signs in and nothing is posted. An invite is
// answered on a later frame with the stand-in's answer, Success unless a test sets another.
using System.Collections;
using UnityEngine;

public enum ActionFacebook {
	InviteFriend
}

public enum ActionState {
	Success,
	Cancel
}

public delegate void FacebookActionFinishCallabck (ActionFacebook action, ActionState state);

public class BPSocial : MonoBehaviour {
	static BPSocial instance;
	public ActionState answer = ActionState.Success;

	public static BPSocial Instance {
		get {
			if (instance == null) {
				GameObject holder = new GameObject ("BPSocial");
				DontDestroyOnLoad (holder);
				instance = holder.AddComponent<BPSocial> ();
			}
			return instance;
		}
	}

	public void InviteFriend (FacebookActionFinishCallabck callback) {
		StartCoroutine (Answer (callback));
	}

	IEnumerator Answer (FacebookActionFinishCallabck callback) {
		yield return null;
		callback (ActionFacebook.InviteFriend, answer);
	}
}
