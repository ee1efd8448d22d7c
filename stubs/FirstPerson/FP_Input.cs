// Stand-in for the first-person controller asset's input component, not the asset itself:
// reads the stand-in engine's Input the way the game's weapons ask for it.
using UnityEngine;

public class FP_Input : MonoBehaviour
{
    /// <summary>True while "Fire1" is held, so held fire chains shots.</summary>
    public bool Shoot() { return Input.GetButton("Fire1"); }
    /// <summary>True on the frame R goes down.</summary>
    public bool Reload() { return Input.GetKeyDown(KeyCode.R); }
    /// <summary>True on the frame T goes down (the special attack).</summary>
    public bool Tki() { return Input.GetKeyDown(KeyCode.T); }
    /// <summary>True on the frame "Fire2" goes down (aim toggle).</summary>
    public bool Miao() { return Input.GetButtonDown("Fire2"); }
}
