/*
 * Serializable holders for Inspector wiring: Inputs groups the on-screen joystick, look pad and
 * button references, and AlphaControll stores idle and pressed opacity, defaulting to 0.5 and 1.
 */
using UnityEngine;

[System.Serializable]
public class Inputs
{
    public FP_Joystick moveJoystick;
    public FP_Lookpad lookPad;
    public FP_Button runButtom;
    public FP_Button runButton;             //突破按钮
    public FP_Button jumpButton;            //跳跃按钮
    public FP_Button crouchButton;
    public FP_Button shotButton;          //射击按钮
    public FP_Button reloadButton;        //换弹按钮
    public FP_Button tbutton;             //t键按钮
}


[System.Serializable]
public class AlphaControll
{
    public float idleAlpha = 0.5f;
    public float pressedAlpha = 1;
}
