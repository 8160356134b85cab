using UnityEngine;

/// <summary>
/// Progress lives in PlayerPrefs. "Season" is 1-based, "S{n}C{i}" is 1 when unlocked, and
/// "S{n}C{i}Saved" holds an opponent index.
/// </summary>
public class TournamentManager : MonoBehaviour {
    [System.Serializable]
    public class TournamentInfo
    {
        public string OpponentName;
        public int OpponentLevel;
    }

    [System.Serializable]
    public class TournamentCountry
    {
        public TournamentInfo[] Opponent;
    }

    [System.Serializable]
    public class TournamentSeason
    {
        public TournamentCountry[] Country;                                   // Each country in sport games
    }
    public TournamentSeason[] TournamentSeasonInfos;                        // All Season Holds this Info
    private GameUIManager GameUI;

    void Start ()
    {
        // Only the "Season" key is checked. CreateNewSave rewrites every season and country key.
        if (!PlayerPrefs.HasKey("Season"))                                      // If tournatment first time playing, init set new save
        {
            CreateNewSave();
        }
        GameUI = GameObject.Find("GameUI").GetComponent<GameUIManager>();
    }

    void Update () {
	
	}

    void CreateNewSave()
    {
        PlayerPrefs.SetInt("Season", 1);

        for (int n=0; n<TournamentSeasonInfos.Length; n++)                                      // How many Sesaon
        {
            string seasonTxt = string.Empty;
            for (int i = 0; i < TournamentSeasonInfos[n].Country.Length; i++)                   // How many Country in 1 Season
            {
                // Key numbers are 1-based: season 2, country 3 gives "S2C3".
                seasonTxt = "S" + (n + 1) + "C" + (i + 1);                                      // Set Season Country
                // Only S1C1 starts unlocked; the first country of each later season starts at 0
                // too.
                if(n==0 && i==0)
                    PlayerPrefs.SetInt(seasonTxt, 1);                                           // First country in Season 1 is default to use 
                else
                    PlayerPrefs.SetInt(seasonTxt, 0);

                seasonTxt = "S" + (n + 1) + "C" + (i + 1) + "Saved";                            // Which Opponent lvl player has played
                PlayerPrefs.SetInt(seasonTxt, 0);
            }
        }
    }

    // Get Game Season
    public int GetSeasonNum()
    {
        return PlayerPrefs.GetInt("Season");
    }

    // While Loading game check country is unlocked or not
    public bool GetCountryUnlock(int num)
    {
        string seasonTxt = "S" + GetSeasonNum() + "C" + num;
        // A missing key reads as 0, so an unknown country counts as locked.
        if (PlayerPrefs.GetInt(seasonTxt) == 1) {
            return true;
        }
        else {
            return false;
        }
    }

    // Unlock New Country
    public void UnlockCountry(int num)
    {
        string seasonTxt = "S" + GetSeasonNum() + "C" + num;
        Debug.Log(seasonTxt );
        PlayerPrefs.SetInt(seasonTxt, 1);
    }

    // Unlock New Season
    public void UnlockSeason(int num)
    {
        // Overwrites the current season; every later key and lookup uses this number.
        PlayerPrefs.SetInt("Season", num);
    }

    // Get 4 Opponent Name
    public string GetChallengeName(int cnum, int onum)
    {
        // The stored season is 1-based and the array 0-based. A season above
        // TournamentSeasonInfos.Length throws.
        int season = GetSeasonNum() - 1;
        // Only the opponent index is range-checked. cnum here is a 0-based array index, unlike the
        // 1-based keys.
        if(onum < TournamentSeasonInfos[season].Country[cnum].Opponent.Length)
            return TournamentSeasonInfos[season].Country[cnum].Opponent[onum].OpponentName;
        return string.Empty;
    }

    // Get saved Mid of Opponent Slides for showing purpose
    public int GetSaveSlot(int cnum)
    {
        string seasonTxt = "S" + GetSeasonNum() + "C" + cnum + "Saved";
        return PlayerPrefs.GetInt(seasonTxt);
    }

    // Save Game Recently Played
    public void SetAdsSaveSlot()
    {
        // Needs Start to have set GameUI. Country and opponent come from GameUI's current match.
        string seasonTxt = "S" + GetSeasonNum() + "C" + GameUI.GetTournamentCountry() + "Saved";
        PlayerPrefs.SetInt(seasonTxt, GameUI.GetTournamentOpponent());
        GameUI.SetupChallengePanel(GameUI.GetTournamentCountry());
    }

    public void SetSaveSlot(int cnum , int onum)
    {
        string seasonTxt = "S" + GetSeasonNum() + "C" + cnum + "Saved";
        PlayerPrefs.SetInt(seasonTxt, onum);
    }

    // Get Level Of Opponent
    public int GetOpponentLevel(int cnum, int onum)
    {
        int season = GetSeasonNum() - 1;
        return TournamentSeasonInfos[season].Country[cnum].Opponent[onum].OpponentLevel;
    }



}
