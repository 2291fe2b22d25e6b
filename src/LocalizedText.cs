using UnityEngine;
using UnityEngine.UI;

// Shows the text of key in the current language on the Text beside it; an empty key takes the Text's own text as key.
public class LocalizedText : MonoBehaviour
{
    public string key;

    void Start()
    {
        CheckLocalization();
    }

    public void CheckLocalization()
    {
        Text text = GetComponent<Text>();
        if (text == null)
        {
            text = gameObject.AddComponent<Text>();
        }
        if (string.IsNullOrEmpty(key))
        {
            key = text.text;
        }
        text.text = Localization.Get(key);
    }
}
