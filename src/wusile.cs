using UnityEngine;

/// <summary>
/// A weapon's ammunition and effects, read and written by PlayerWeapon on the same object.
/// </summary>
public class wusile : MonoBehaviour {
    public int fmms;
    public int amms;
    public int ammx;
    public int dmms;
    public int item;
    public GameObject 弹痕;
    public GameObject 喷血;
}
