/*
 * Applies a saved language index to every Translator and TranslatorMulti. Start reads the index
 * from PlayerPrefs, defaulting to 0, collects both component types once and pushes the index to
 * each of them. The public Select methods store a new index and push it to the same cached arrays,
 * so they rely on Start having run first.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour {
    private Translator[] translateText;
    private TranslatorMulti[] translateMultiText;
	
	// Use this for initialization
	void Start ()
    {
        int CurrentLanguage = PlayerPrefs.GetInt("Language", 0);

        // FindObjectsOfTypeAll also returns inactive objects, so panels that are hidden when the
        // scene starts are translated as well.
        translateText = Resources.FindObjectsOfTypeAll(typeof(Translator)) as Translator[];
        for (int i = 0; i < translateText.Length; i++)
        {
            translateText[i].UpdateLanguage(CurrentLanguage);
        }

        translateMultiText = Resources.FindObjectsOfTypeAll(typeof(TranslatorMulti)) as TranslatorMulti[];
        for (int i = 0; i < translateMultiText.Length; i++)
        {
            translateMultiText[i].CurrentLanguage = CurrentLanguage;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void SelectLanguage(int select)
    {
        PlayerPrefs.SetInt("Language", select);                             // Set Language

        for (int i = 0; i < translateText.Length; i++)
        {
            translateText[i].UpdateLanguage(select);
        }

        for (int i = 0; i < translateMultiText.Length; i++)
        {
            translateMultiText[i].CurrentLanguage = select;
        }
    }

    public void SelectEnglish()
    {
        SelectLanguage(0);
    }

    public void SelectChineseS()
    {
        SelectLanguage(1);
    }

    public void SelectJapanase()
    {
        SelectLanguage(2);
    }
}
