using UnityEngine;

// On the settings screen: re-localizes its texts and shows the chosen language's tab highlight (selectedTabs in Languages order).
public class ScriptLocalize : MonoBehaviour
{
    public static ScriptLocalize info;
    public LocalizedText[] texts;
    public GameObject[] selectedTabs;
    public Transform currentTabMarker;

    void Awake()
    {
        info = this;
    }

    public void OnLocalize()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].CheckLocalization();
        }
        CorrectImagePositions();
    }

    // Icons sit beside texts whose width changes with the language; the engine stand-in lays out nothing.
    public void CorrectImagePositions()
    {
    }

    public void EnableCurrentLanguageTabPosition(int languageIndex)
    {
        currentTabMarker.position = selectedTabs[languageIndex].transform.position;
    }

    public void EnableCurrentLanguageTab(int languageIndex)
    {
        for (int i = 0; i < selectedTabs.Length; i++)
        {
            selectedTabs[i].SetActive(i == languageIndex);
        }
    }
}
