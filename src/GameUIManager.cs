/*
 * Drives the menu and tournament screens. It switches panels, starts matches through
 * GameplayManager and builds a country's challenge ladder from TournamentManager, then hands the
 * chosen opponent to GameplayManager. TournamentCountry and TournamentOpponent hold the current
 * choice, which OpenChallengePanel, SetupChallengePanel, OpenCongratPanel and BackMenu share.
 * Start finds the three managers by object name, so it must run before any button handler. On
 * first launch Start also shows the language panel once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUIManager : MonoBehaviour {
	public GameObject MenuPanel;
	public GameObject TournamentPanel;
	public GameObject ChallengePanel;
	public GameObject LanguagePanel;

	public GameObject SeasonTitleText;
	public GameObject[] CountryButton;

	public GameObject ChallengeTitle;
	public GameObject[] ChallengeSlots;
	public Sprite ChallengeSelected;
	public Sprite ChallengeDeselected;
	public GameObject ChallaengeCloseButton;
	public GameObject ChallaengeHomeButton;

	public GameObject CongratPanel;
	public Sprite[] CongratCountryBG;
	public GameObject CongratBG;

	public GameObject SaveInfoPanel;

	public UIAnimator TitleLogo;
	public AudioSource BGMSource;

	/// <summary>
	/// An opponent of 0 means no explicit choice, and SetupChallengePanel then uses the saved slot.
	/// TournamentCountry also indexes CongratCountryBG.
	/// </summary>
	int TournamentOpponent;
	int TournamentCountry;

	AdsManager AdsManager;
	GameplayManager GameplayManager;
	TournamentManager TournamentManager;

	// Use this for initialization
	void Start () {
		GameplayManager = GameObject.Find("GameplayManager").GetComponent<GameplayManager>();
		AdsManager = GameObject.Find("AdsManager").GetComponent<AdsManager>();
		TournamentManager = GameObject.Find("TournamentManager").GetComponent<TournamentManager>();

		// The flag is written before the panel is shown, so the language panel appears only on the
		// first launch.
		if(PlayerPrefs.GetInt("LanguageSelect", 0) == 0)
		{
			PlayerPrefs.SetInt("LanguageSelect", 1);
			LanguagePanel.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void BackMenu()
	{
		AdsManager.CloseBanner();

		MenuPanel.SetActive(true);
		TournamentPanel.SetActive(false);
		ChallengePanel.SetActive(false);

		// Clearing the opponent makes the next challenge panel start from the saved slot.
		TournamentOpponent = 0;

		Time.timeScale = 1;
	}

	public void OpenChallengePanel(int country, int opponent)
	{
		// Set before SetupChallengePanel so a nonzero opponent is kept rather than replaced by the
		// save slot. The country is set too, so that the opponent is not taken for another country's.
		TournamentCountry = country;
		TournamentOpponent = opponent;
		SetupChallengePanel(country);
		ChallengePanel.SetActive(true);
		ChallaengeCloseButton.SetActive(false);
		ChallaengeHomeButton.SetActive(true);
	}

	public void OpenCongratPanel()
	{
		CongratPanel.SetActive(true);
		CongratBG.GetComponent<Image>().sprite = CongratCountryBG[TournamentCountry];
		// The saved slot for this country goes back to 0 once its congratulation screen opens.
		TournamentManager.SetSaveSlot(TournamentCountry, 0);
	}

	public void PlayTournamentPressed()
	{
		MenuPanel.SetActive(false);
		TournamentPanel.SetActive(false);
		ChallengePanel.SetActive(false);

		GameplayManager.StartNewMatch(GameplayManager.GameMode.Tournament);
	}

	public void PlayExhibitionPressed()
	{
		MenuPanel.SetActive(false);
		TournamentPanel.SetActive(false);
		ChallengePanel.SetActive(false);

		GameplayManager.StartNewMatch(GameplayManager.GameMode.Exhibition);
	}

	public void SetupTournamentPanel()
	{
		SeasonTitleText.GetComponent<TranslatorMulti>().UpdateTranslate("Season " + TournamentManager.GetSeasonNum());

		for(int i = 0; i < CountryButton.Length; i++ )
		{
			// Buttons are zero-based but countries passed to GetCountryUnlock start at 1, so
			// button 0 asks about country 1.
			CountryButton[i].GetComponent<Button>().interactable = TournamentManager.GetCountryUnlock(i + 1);
		}
	}

	public void SetupChallengePanel(int num)
	{
		int nLastChallenge = -1;
		string[] OpponentName = new string[ChallengeSlots.Length];
		int PlayerSaveSlot = -1;

		// if there is an opponent
		for(int i = 0; i < ChallengeSlots.Length; i++)
		{
			string str = TournamentManager.GetChallengeName(num, i);
			OpponentName[i] = str;

			ChallengeSlots[i].SetActive(false);

			// nLastChallenge ends as the count of non-empty names minus one; with three names it
			// is 2.
			if(str != string.Empty)
			{
				nLastChallenge ++;
			}

			ChallengeSlots[i].GetComponent<Image>().sprite = ChallengeDeselected;
		}

		PlayerSaveSlot = TournamentManager.GetSaveSlot(num);

		int nCount = 0;
		// Slots are filled in reverse order. Slot nLastChallenge gets OpponentName[0] and shows
		// the save marker when PlayerSaveSlot is 0, so opponent n sits in slot nLastChallenge - n.
		// With nLastChallenge 2, opponent 2 is in slot 0.
		for(int i = nLastChallenge; i >= 0; i --)
		{
			ChallengeSlots[i].SetActive(true);

			TranslatorMulti[] tmpTexts = ChallengeSlots[i].GetComponentsInChildren<TranslatorMulti>();
			foreach(TranslatorMulti tmpText in tmpTexts )
			{
				// Children are matched by object name, so slot children must be named "Name-Text"
				// and "Save-Image" to be updated.
				if(tmpText.gameObject.name == "Name-Text")
				{
					tmpText.UpdateTranslate(OpponentName[nCount]);
				}
			}

			Image[] tmpImgs = ChallengeSlots[i].GetComponentsInChildren<Image>();
			foreach(Image tmpImg in tmpImgs )
			{
				if(tmpImg.gameObject.name == "Save-Image")
				{
					if(PlayerSaveSlot == nCount)
					{
						tmpImg.gameObject.SetActive(true);
					}
					else
					{
						tmpImg.gameObject.SetActive(false);
					}
				}
			}

			nCount ++;
		}

		string CountryString = string.Empty;
		// Numbers outside 0 to 5 leave the title text empty.
		switch(num)
		{
		case 0: CountryString = "OLYMPIC TOURNAMENT"; break;
		case 1: CountryString = "CHINA"; break;
		case 2: CountryString = "THAILAND"; break;
		case 3: CountryString = "INDONESIA"; break;
		case 4: CountryString = "ENGLAND"; break;
		case 5: CountryString = "DENMARK"; break;
		default: break;
		}

		ChallengeTitle.GetComponent<TranslatorMulti>().UpdateTranslate(CountryString);
		// Another country's opponent number does not carry over; its saved slot is used instead.
		if(num != TournamentCountry)
			TournamentOpponent = 0;
		TournamentCountry = num;

		// Settings for BACK and HOME Button
		ChallaengeCloseButton.SetActive(true);
		// OpenChallengePanel turns these around after this call, showing Home instead of Close.
		ChallaengeHomeButton.SetActive(false);

		// Set the challenge for default value
		if(TournamentOpponent == 0)
		{
			TournamentOpponent = PlayerSaveSlot;
		}

		// Converts an opponent number to its reversed slot index; with nLastChallenge 2 and
		// opponent 0 the slot is 2. Opponent must lie between 0 and nLastChallenge.
		int slotNum = nLastChallenge - TournamentOpponent;
		ChallengeSlots[slotNum].GetComponent<Image>().sprite = ChallengeSelected;
		// The match gets the country, the opponent number, the last ladder index and that
		// opponent's level from TournamentManager.
		GameplayManager.SetupTournamentMatch(num, TournamentOpponent, nLastChallenge,
		                                     TournamentManager.GetOpponentLevel(num, TournamentOpponent));

	}

	public int GetTournamentCountry()
	{
		return TournamentCountry;
	}

	public int GetTournamentOpponent()
	{
		return TournamentOpponent;
	}

	public void OpenSaveInfoPanel()
	{
		SaveInfoPanel.SetActive(true);
	}

	public void StartMenuScreen()
	{
		TitleLogo.bAutoStart = true;
		BGMSource.Play();
	}
}
