using UnityEngine;

/// <summary>
/// On "FE": ecl lets the team bots act.
/// </summary>
public class GameController : MonoBehaviour {
    public bool ecl;
}
