/*
 * Sets the sibling Animator's playback speed to SpeedRate once at Start, where 1 is normal speed.
 */
using UnityEngine;

public class StartAnimSpeed : MonoBehaviour {

    public float SpeedRate = 1;
    Animator SettingAnim;
    // Use this for initialization
    void Start () {
        SettingAnim = GetComponent<Animator>();
        SettingAnim.speed = SpeedRate;
    }
}
