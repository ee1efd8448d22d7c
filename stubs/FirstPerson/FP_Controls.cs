// Stand-in for the first-person controller asset's on-screen controls, not the asset itself:
// types only, as the game's Inputs names them and calls nothing on them.
using UnityEngine;

public class FP_Button : MonoBehaviour { }
public class FP_Joystick : MonoBehaviour { }
public class FP_Lookpad : MonoBehaviour { }
