/*
 * A component whose single method, carr1, hides both car objects and shows both sign objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarSwitch : MonoBehaviour
{
    public GameObject Sign1;
    public GameObject Sign2;
    public GameObject Car1;
    public GameObject Car2;
    public void carr1()
    {
        Car1.SetActive(false);
        Car2.SetActive(false);
        Sign1.SetActive(true);
        Sign2.SetActive(true);
    }
}
