/*
 * Holds one string per language index and writes the chosen one into the sibling UI Text.
 */
using UnityEngine;

public class Translator : MonoBehaviour {
    public string[] Language;
    private int CurrentLanguage;

    public void UpdateLanguage(int num)
    {
        GetComponent<UnityEngine.UI.Text>().text = Language[num];
        CurrentLanguage = num;
    }
	
    public string GetText()
    {
        // Returns the string that was last applied; before any UpdateLanguage call, the index is
        // 0.
        return Language[CurrentLanguage];
    }
}
