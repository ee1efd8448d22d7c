using UnityEngine;

/// <summary>
/// The equip panel on "Ben": ite is the number of the slot chosen there.
/// </summary>
public class ItemSlotPanel : MonoBehaviour {
    public int ite;
}
