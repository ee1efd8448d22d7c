/*
 * The reverse of CarSwitch: ShowCars hides both signs and shows both cars. The empty Start changes
 * nothing, so all four objects keep their scene state until ShowCars is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarSwitchAlt : MonoBehaviour
{
    public GameObject Sign1;
    public GameObject Sign2;
    public GameObject Car1;
    public GameObject Car2;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ShowCars()
    {
        Sign1.SetActive(false);
        Sign2.SetActive(false);
        Car1.SetActive(true);
        Car2.SetActive(true);
    }
}
