/*
 * Saves the control mode of the trigger object entered: 3 for button, 2 for swipe, 1 for joystick;
 * other names change nothing.
 */
using UnityEngine;

public class SetTypeControlPlayer : MonoBehaviour {

    void OnTriggerEnter(Collider coll)
    {
        if(coll.gameObject.name=="Control_button")
        {
            PlayerPrefs.SetInt("MoveMode", 3);
        }else if (coll.gameObject.name=="Control_swipe")
        {
            PlayerPrefs.SetInt("MoveMode", 2);
        }else if (coll.gameObject.name=="Control_joystick")
        {
            PlayerPrefs.SetInt("MoveMode", 1);
        }
    }
}
