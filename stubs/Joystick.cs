// Stand-in for the on-screen joystick package: only the members that the game's scripts call.
using System;
using UnityEngine;

public class MovingJoystick {
	public Vector2 joystickAxis;

	/// <summary>
	/// The axis's angle from up, clockwise: right is 90, left -90.
	/// </summary>
	public float Axis2Angle (bool inDegree) {
		double angle = Math.Atan2 (joystickAxis.x, joystickAxis.y);
		return (float)(inDegree ? angle * 180 / Math.PI : angle);
	}
}

public class EasyJoystick : MonoBehaviour {
	public static event Action<MovingJoystick> On_JoystickMove;
	Vector2 start;

	/// <summary>
	/// While a touch holds the stick away from where it began, raises On_JoystickMove with that way as the axis.
	/// </summary>
	void Update () {
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				start = touch.position;
			} else if (touch.phase != TouchPhase.Ended && (touch.position.x != start.x || touch.position.y != start.y)) {
				MovingJoystick move = new MovingJoystick ();
				move.joystickAxis = new Vector2 (touch.position.x - start.x, touch.position.y - start.y);
				if (On_JoystickMove != null) {
					On_JoystickMove (move);
				}
			}
		}
	}
}
