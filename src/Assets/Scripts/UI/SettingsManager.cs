/*
 * Fills the resolution dropdown with every supported screen resolution as "width X height",
 * preselects the one matching the current resolution, and applies quality and resolution choices
 * by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SettingsManager : MonoBehaviour
{
    Resolution[] resolutions;
    Dropdown resolutionDropdown;

    // Start is called before the first frame update
    void Start()
    {
        resolutionDropdown = transform.Find("Resolution").Find("Dropdown").GetComponent<Dropdown>();
        resolutionDropdown.ClearOptions();

        resolutions = Screen.resolutions;
        List<string> options = new List<string>();


        int currentResIndex = 0;
        foreach (Resolution item in resolutions)
        {
            options.Add(item.width + " X " + item.height);
            if (item.width == Screen.currentResolution.width)
            {
                if (item.height == Screen.currentResolution.height)
                {
                    // Holds the index of the last entry matching the current resolution; it stays
                    // 0 if none match.
                    currentResIndex = options.Count - 1;
                }
            }
        }

        resolutionDropdown.AddOptions(options);

        resolutionDropdown.value = currentResIndex;
    }

    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
    }


    public void SetResolution(int resolutionIndex)
    {
        // The dropdown options were built in Screen.resolutions order, so the index maps straight
        // back; the new resolution is always full screen.
        Screen.SetResolution(Screen.resolutions[resolutionIndex].width, Screen.resolutions[resolutionIndex].height, true);
    }
}
