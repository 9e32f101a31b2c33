/*
 * Builds a debug menu at startup in which each found object with an EasyVariables component gets
 * its own button, and clicking a button hides every such panel before showing that one. Opening
 * the menu pauses time and disables the wind controller, and closing it restores both. Unlocking
 * debug shows the opener buttons, tells the level controller, and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugController : Singleton<DebugController>
{
    [SerializeField] GameObject DebugButtonArchetype;
    [SerializeField] GameObject DebugButtonOpener;
    [SerializeField] GameObject DebugTutorialOpener;
    [SerializeField] List<MonoBehaviour> Editables;
    [SerializeField] GameObject[] debugButtons;

    public bool debugUnlocked;


    private void Awake()
    {
        base.Awake();
        Editables = new List<MonoBehaviour>();
        // Each match adds one button and widens the content by one grid cell, so the scroll area
        // grows with the button count.
        foreach (GameObject obj in FindObjectsOfType<GameObject>())
            if (obj.GetComponent<EasyVariables>() != null)
            {
                EasyVariables e = obj.GetComponent<EasyVariables>();
                Editables.Add(e);
                var content = transform.GetChild(0).Find("Viewport").GetChild(0).gameObject;
                GameObject button = Instantiate(DebugButtonArchetype, content.transform);
                button.GetComponent<Button>().onClick.AddListener(() => { ToggleEasyVariableVisibility(obj); });
                content.GetComponent<RectTransform>().sizeDelta = content.GetComponent<RectTransform>().sizeDelta + new Vector2(content.GetComponent<GridLayoutGroup>().cellSize.x, 0);
                button.transform.GetChild(0).GetComponent<Text>().text = e.name;
                // With default arguments this sets enabled to false, so each panel starts hidden.
                SetEasyVariableVisibility(obj);
            }

        // Buttons start fully transparent and debug starts locked, which also writes a save during
        // Awake.
        SetDebugVisibility(0);
        SetDebugUnlocked(false);
    }

    public void ToggleDebugMenu(bool value)
    {
        transform.GetChild(0).gameObject.SetActive(value);
        WindController Wind = GameObject.Find("Wind Controller").GetComponent<WindController>();
        if (value == true) {
            // Time scale 0 freezes time-scaled motion; any arrow clone is destroyed and the drag
            // flag cleared before wind input is disabled.
            Time.timeScale = 0;
            if (GameObject.Find("Arrow(Clone)") != null)
            {
                Destroy(GameObject.Find("Arrow(Clone)"));
            }
            Wind.IsFingerDragging = false;
            Wind.enabled = false;
        }
        else
        {
            Time.timeScale = 1;
            Wind.enabled = true;
        }
        HideAllEasyVariables();
    }

    public void ToggleEasyVariableVisibility(GameObject toToggle) {
        // Because hiding runs first, the toggle always ends with the panel enabled, even when it
        // was already shown.
        HideAllEasyVariables();
        SetEasyVariableVisibility(toToggle, true);
    }

    /// <summary>
    /// If isToggling is set, enabled is flipped; otherwise value is assigned. Objects without
    /// EasyVariables are ignored.
    /// </summary>
    public void SetEasyVariableVisibility(GameObject toToggle, bool isToggling = false, bool value = false) {
        if (toToggle.GetComponent<EasyVariables>() != null)
        {
            EasyVariables cur = toToggle.GetComponent<EasyVariables>();
            if (isToggling)
            {
                cur.enabled = !cur.enabled;
            }
            else {
                cur.enabled = value;
            }
        }
    }

    public void SetDebugVisibility(float alpha) {
        foreach (GameObject G in debugButtons) {
            // Only the image alpha changes; the buttons stay active and clickable.
            G.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
        }
    }

    public void HideAllEasyVariables() {
        foreach (MonoBehaviour easyVar in Editables) {
            SetEasyVariableVisibility(easyVar.gameObject);
        }
    }

    public void SetDebugUnlocked(bool value) {
        debugUnlocked = value;
        DebugButtonOpener.SetActive(value);
        DebugTutorialOpener.SetActive(value);
        GameObject.Find("Level Controller").GetComponent<LevelController>().SetDebugTutorial(value);
        SaveLoadController.SaveData(GameObject.Find("Level Controller").GetComponent<LevelController>());
    }
}
