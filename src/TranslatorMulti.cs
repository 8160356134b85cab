/*
 * Translates dynamic text by replacing each listed source phrase with its version for
 * CurrentLanguage, then writes the result into the sibling UI Text.
 */
using UnityEngine;

public class TranslatorMulti : MonoBehaviour {
    [System.Serializable]
    public class Translate
    {
        public string OriginalText;
        public string[] TranslateText;
    }
    public Translate[] Words;
    /// <summary>
    /// LanguageManager sets this value, but changing it does not redraw the text until
    /// UpdateTranslate is called again.
    /// </summary>
    public int CurrentLanguage;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void UpdateTranslate(string text)
    {
        string TransText = text;

        for (int i = 0; i < Words.Length; i++)
        {
            // Replacements run in array order, so a later entry also sees any text produced by
            // earlier ones.
            TransText = TransText.Replace(Words[i].OriginalText, Words[i].TranslateText[CurrentLanguage]);
        }
        gameObject.GetComponent<UnityEngine.UI.Text>().text = TransText;
    }
}
