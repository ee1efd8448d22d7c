/*
 * Four button handlers set the quality level to index 1, 2, 3 or 4, passing true so expensive
 * changes apply immediately.
 */
using UnityEngine;

public class QualityMenu : MonoBehaviour {

	public void SetLowQuality () {
        QualitySettings.SetQualityLevel(1,true);
	}
    public void SetMediumQuality () {
        QualitySettings.SetQualityLevel(2, true);
    }
    public void SetHighQuality()
    {
        QualitySettings.SetQualityLevel(3, true);
    }
    public void SetUltraQuality()
    {
        QualitySettings.SetQualityLevel(4, true);
    }
    
}
