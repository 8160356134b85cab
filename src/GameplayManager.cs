/*
 * Runs a tap-timing badminton rally in which a shuttle flies between nine hit positions on each
 * side, and the player must tap while its flight progress is inside a window to return it. Start
 * spawns the one shuttle, player and opponent that the rest of the class reuses. StartNewMatch
 * sets the mode and calls RestartMatch, which resets the shared state and shows the start panel; a
 * later tap runs StartGame. Each frame, Update reads input and then, during a rally, advances the
 * shuttle, which picks the next target and serve style, and moves both characters using the
 * shuttle's own progress value. Exhibition counts returns toward a saved high score, while
 * Tournament fills opponent stamina over sets, first to two, with SetWinGame showing results and
 * unlocking courts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Facebook.Unity;

public class GameplayManager : MonoBehaviour
{
	/// <summary>
	/// Exhibition scores each return against a stored high score; Tournament plays sets against an
	/// opponent chosen by SetupTournamentMatch.
	/// </summary>
	public enum GameMode
	{
		Tournament,
		Exhibition
	};

	/// <summary>
	/// Indexed 0 to 8 by the shot picker, with index 4 used as the home spot; index/3 is the row
	/// the serve-style rule uses, and 0,3,6 versus 2,5,8 are the side columns that get x offsets.
	/// </summary>
	public GameObject[] P1HitPosition;
	public GameObject[] P2HitPosition;
	public GameObject ShuttleballPrefab;
	public GameObject[] PlayerPrefabs;
	public GameObject[] OpponentPrefabs;
	public Sprite[] StageBackgrounds;
	public GameObject Stage;
	public AudioSource AudioFx;
	public AudioClip[] HitSoundFx;
	public AudioClip WinSoundFx;
	public GameObject MoveMarker;
	public GameObject RedHitMarker;
	public GameObject WhiteHitMarker;
	
	public GameObject GameUIPanel;
    public GameObject MatchTextLabel;
	public GameObject MatchStartPanel;
	public GameObject MatchWinLabel;
	public GameObject MatchWinScoreLabel;
	public GameObject MatchWinPanel;
	public GameObject OpponentStaminaFrame;
	public GameObject OpponentStaminaBar;
	public GameObject ScoreLabel;
	public GameObject ResumeCDLabel;
	public GameObject PauseButton;
	public GameObject ShareButton;
	
	/// <summary>
	/// The single shuttle instance, moved by setting its position and passing progress to its
	/// ShuttleballController rather than by physics.
	/// </summary>
	private GameObject Shuttleball;
	/// <summary>
	/// True while the shuttle is heading to the player (P1 positions), false while it heads to the
	/// opponent; it starts true so the first finished flight sends a serve to the opponent.
	/// </summary>
	private bool bShuttleMoveToPlayer;
    private Vector3 ShuttlePrevPosition;
	private Vector3 ShuttleMovePosition;
	/// <summary>
	/// Progress of the current flight, from 0 upward; a value above 1.0 means the flight has ended
	/// and the next shot must be chosen, so the initial 1.1 forces a new shot on the first rally
	/// frame.
	/// </summary>
	private float ShuttleMoveAlpha = 1.1f;
	/// <summary>
	/// Progress units added per second, so 0.8 means one flight lasts 1.25 seconds.
	/// </summary>
	public float ShuttleMoveSpeed = 50.0f;
	/// <summary>
	/// Hit-position index the shuttle is flying to; the characters and the marker width read it.
	/// </summary>
	private int ShuttleToNum;
	/// <summary>
	/// Holds the speed while pause sets ShuttleMoveSpeed to 0, so the countdown can restore it.
	/// </summary>
	private float PauseShuttleSpeed;
	
	private GameObject Player;
	private float MovementSpeed = 50.0f;
	/// <summary>
	/// Copied from ShuttleMoveAlpha every frame so the player reaches its spot when the shuttle
	/// does; 1.1 forces a new leg to be planned.
	/// </summary>
	private float PlayerMoveAlpha = 1.1f;
	private Vector3 PlayerMovePosition;
	private Vector3 PlayerPrevPosition;
	/// <summary>
	/// Index the player last ran out to; when the shuttle leaves, it picks the animation for
	/// walking back to spot 4.
	/// </summary>
	private int PlayerMoveFrom = 4;
	
	private GameObject Opponent;
	private float OpponentMoveAlpha = 1.1f;
	private Vector3 OpponentMovePosition;
	private Vector3 OpponentPrevPosition;
	private int OpponentMoveFrom;
	/// <summary>
	/// Tournament set is won when CurrentOpponentStamina reaches this; RestartMatch sets it to 10
	/// and the current value to 0.
	/// </summary>
	private float MaxOpponentStamina;
	private float CurrentOpponentStamina;
	
	/// <summary>
	/// Allows one tap per incoming flight; cleared when the shuttle is sent to the opponent, on
	/// pause, and whenever Update skips the rally.
	/// </summary>
	private bool bTapped;
	/// <summary>
	/// Must be true when a flight toward the player ends, or the player loses; a timed tap sets it
	/// and sending the shuttle to the opponent clears it.
	/// </summary>
	private bool bSuccessfullHit = true;
	/// <summary>
	/// Gates taps: true only while the shuttle heads to the player or while result and start panels
	/// wait for a tap.
	/// </summary>
	private bool bAbleToTap;
	private bool bHaveWinner;
	/// <summary>
	/// While true, Update runs only input, so the rally stays frozen behind the start panel.
	/// </summary>
	private bool bWaitingMatch = true;
	
	//System
	private AdsManager AdsManager;
	private GameUIManager GameUI;
	private AnalyticsManager GameAnalytics;
	private TournamentManager TournamentManager;
	
	/// <summary>
	/// Tournament sets played and sets won by the player; losses are RoundCount minus WinCount.
	/// </summary>
	private int RoundCount;
	private int WinCount;
	private int Highscore;
	private int CurrentScore;
	private bool bPause;
	private bool bWaitReachGround;
	/// <summary>
	/// Set by ButtonPressed so the delayed start and restart coroutines can tell a UI button tap
	/// from a tap on the court.
	/// </summary>
	private bool bButtonClicked;
	private GameMode CurrentMode;
	
	/// <summary>
	/// Tournament context stored by SetupTournamentMatch; CurOpponentSelect moves up on a match win
	/// and back to 0 on a loss.
	/// </summary>
	private int CurTournamentCountry;
	private int CurOpponentSelect;
	private int MaxTournamentOpponent;
	
	void Start ()
	{
		// GameObject.Find looks these up by name, so each must exist in the scene when Start runs.
		AdsManager = GameObject.Find( "AdsManager" ).GetComponent<AdsManager>();
		GameUI = GameObject.Find( "GameUI" ).GetComponent<GameUIManager>();
		GameAnalytics = GameObject.Find( "AnalyticsManager" ).GetComponent<AnalyticsManager>();
		TournamentManager = GameObject.Find( "TournamentManager" ).GetComponent<TournamentManager>();
		
		//Spawn Shuttleball Prefab
		Shuttleball = GameObject.Instantiate( ShuttleballPrefab,
		                                      new Vector3( 0.0f, -10.0f ),
		                                      new Quaternion( 0, 0, 0, 0 )
		                                      ) as GameObject;
		// With bShuttleMoveToPlayer true and bSuccessfullHit starting true, the first flight end
		// does not count as a miss and serves to the opponent.
		bShuttleMoveToPlayer = true;
		
		//Spawn Player Prefab
		int NumCharSelect = PlayerPrefs.GetInt( "CharSelect", 0 );
		Player = GameObject.Instantiate( PlayerPrefabs[ NumCharSelect ],
		                                 P1HitPosition[4].transform.position,
		                                 new Quaternion( 0, 0, 0, 0 )
		                                 ) as GameObject;
		
		//Spawn Opponent Prefab
		Opponent = GameObject.Instantiate( OpponentPrefabs[0],
		                                   P2HitPosition[4].transform.position,
		                                   new Quaternion( 0, 0, 0, 0 )
		                                  ) as GameObject;
	}
	
	/// <summary>
	/// Stores tournament context and picks the stage sprite by country index, which must be within
	/// StageBackgrounds.
	/// </summary>
	public void SetupTournamentMatch( int Country, int OpponentSelected, int MaxOpponent, int OpponentLevel )
	{
		CurTournamentCountry = Country;
		CurOpponentSelect = OpponentSelected;
		MaxTournamentOpponent = MaxOpponent;
		Stage.GetComponent<SpriteRenderer>().sprite = StageBackgrounds[ Country ];
		// Speed scales with level and caps at 2.8: level 15 gives 0.8 + 1.0 = 1.8, and level 30 or
		// more gives 2.8; RestartMatch leaves speed alone in tournament mode, so this value holds
		// for every set.
		ShuttleMoveSpeed = 0.8f + Mathf.Min( 2.0f, (OpponentLevel/30.0f) * 2.0f );
	}
	
	public void StartNewMatch( GameMode mode )
	{
		// Loads the interstitial early so SetWinGame can show it when a tournament match ends.
		AdsManager.LoadInterstitial();
	
		CurrentMode = mode;
		if( CurrentMode == GameMode.Exhibition )
		{
			// Exhibition reloads the saved high score and resets speed to the base 0.8 on a random
			// stage; tournament only zeroes the set counters and keeps the speed from
			// SetupTournamentMatch.
			Highscore = PlayerPrefs.GetInt( "Highscore", 0 );
			CurrentScore = 0;
			
			ShuttleMoveSpeed = 0.8f;
			Stage.GetComponent<SpriteRenderer>().sprite = StageBackgrounds[ Random.Range( 0, StageBackgrounds.Length ) ];
		}
		else if( CurrentMode == GameMode.Tournament )
		{
			RoundCount = 0;
			WinCount = 0;
		}
		
		MoveMarker.SetActive( false );
		RedHitMarker.SetActive( false );
		WhiteHitMarker.SetActive( false );
		
		RestartMatch();
	}
	
	/// <summary>
	/// Waits 0.2 seconds of scaled time so a UI button handled in the same tap can call
	/// ButtonPressed and cancel the restart; the flag is cleared either way.
	/// </summary>
	IEnumerator DelayRestart()
	{
		yield return new WaitForSeconds( 0.2f );
		
		if( !bButtonClicked )
		{
			RestartMatch();
		}
		
		bButtonClicked = false;
	}
	
	void RestartMatch()
	{
		AdsManager.ShowBanner();
		
		// Alphas above 1 make the first rally frame plan new legs for the shuttle and both
		// characters.
		ShuttleMoveAlpha = 1.1f;
		PlayerMoveAlpha = 1.1f;
        OpponentMoveAlpha = 1.1f;
		bShuttleMoveToPlayer = true;
		
		CurrentOpponentStamina = 0;
		MaxOpponentStamina = 10;

		CurrentScore = 0;
		
		// Shuttle, player and opponent are moved back to their start spots, and both animators are
		// reset.
		Shuttleball.transform.position = new Vector3( 0.0f, -10.0f );

		Player.transform.position = P1HitPosition[4].transform.position;
		Player.GetComponentInChildren<CharacterAnimator>().Reset();
		PlayerMoveFrom = 4;
		
		Opponent.transform.position = P2HitPosition[4].transform.position;
		Opponent.GetComponentInChildren<CharacterAnimator>().Reset();
		OpponentMoveFrom = 4;
		
		bSuccessfullHit = true;
		bHaveWinner = false;
		// Leaves the rally frozen until a tap runs DelayStartGame.
		bWaitingMatch = true;
		
		bAbleToTap = true;
		
		bPause = false;
		
		MatchWinPanel.SetActive( false );
		
		//UI Text restart
		if( CurrentMode == GameMode.Exhibition )
		{
			// Exhibition draws a new random opponent on every restart.
			SelectOpponent( Random.Range( 0, OpponentPrefabs.Length ) );
			
			MatchTextLabel.GetComponent<TranslatorMulti>().UpdateTranslate( "HIGHSCORE " + Highscore );
			ScoreLabel.GetComponent<Text>().text = "" + CurrentScore;
			ShuttleMoveSpeed = 0.8f;
		}
		else if( CurrentMode == GameMode.Tournament )
		{
			// Tournament uses prefab CurOpponentSelect+1, so CurOpponentSelect must stay below
			// OpponentPrefabs.Length minus 1 whenever a set restarts.
			SelectOpponent( CurOpponentSelect+1 );
			
			MatchTextLabel.GetComponent<TranslatorMulti>().UpdateTranslate( "SET " + (RoundCount+1) );
			// Stamina is 0 of 10 here, so the bar's x scale starts at 0.
			OpponentStaminaBar.GetComponent<RectTransform>().localScale = new Vector3( CurrentOpponentStamina/MaxOpponentStamina, 1.0f, 1.0f );
		}
		
		MatchStartPanel.SetActive( true );
		PauseButton.SetActive( true );
	}
	
	/// <summary>
	/// Same 0.2-second delay and cancel rule as DelayRestart, applied to starting play from the
	/// start panel.
	/// </summary>
	IEnumerator DelayStartGame()
	{
		yield return new WaitForSeconds( 0.2f );
		
		if( !bButtonClicked )
		{
			StartGame();
		}
		
		bButtonClicked = false;
	}
	
	/// <summary>
	/// Hides the start panel, shows the mode's HUD, and clears bWaitingMatch so Update begins
	/// running the rally.
	/// </summary>
	void StartGame()
	{
		AdsManager.CloseBanner();
	
		MatchStartPanel.SetActive( false );
			
		if( CurrentMode == GameMode.Exhibition )
		{
			ScoreLabel.SetActive( true );
		}
		else if( CurrentMode == GameMode.Tournament )
		{
			OpponentStaminaFrame.SetActive( true );
		}
		
		bWaitingMatch = false;
	}
	
	//Set win game setting
	IEnumerator SetWinGame( bool bPlayerWin )
	{
		// Blocks taps for the 2-second win or lose animation, then shows the result panel and
		// settles the match outcome; in tournament, the caller has already counted the set in
		// RoundCount.
		bAbleToTap = false;
				
		SpectatorController [] Spec = FindObjectsOfType<SpectatorController>();
		for( int i=0; i<Spec.Length; ++i )
			Spec[i].SetWinPose( true );
		
		//Play animation
		if( bPlayerWin )
		{
			Player.GetComponentInChildren<CharacterAnimator>().bPlayWinAnim = true;
			Opponent.GetComponentInChildren<CharacterAnimator>().bPlayLoseAnim = true;
			
			AudioFx.PlayOneShot( WinSoundFx );
		}
		else
		{
			Player.GetComponentInChildren<CharacterAnimator>().bPlayLoseAnim = true;
			Opponent.GetComponentInChildren<CharacterAnimator>().bPlayWinAnim = true;
		}
		
		//Hide Match markers
		MoveMarker.SetActive( false );
		RedHitMarker.SetActive( false );
		WhiteHitMarker.SetActive( false );
		
		//Hide components
		PauseButton.SetActive( false );

		
		yield return new WaitForSeconds( 2.0f );
		
		AdsManager.ShowBanner();
		
		if( CurrentMode == GameMode.Exhibition )
		{
			// Saves the score only when it beats the stored high score, so an equal score leaves
			// it unchanged.
			if( CurrentScore > Highscore )
			{
				Highscore = CurrentScore;
				PlayerPrefs.SetInt( "Highscore", Highscore );
			}
			
			MatchWinLabel.GetComponent<TranslatorMulti>().UpdateTranslate( "HIGHSCORE " + Highscore );
			MatchWinScoreLabel.GetComponent<TranslatorMulti>().UpdateTranslate( "SCORE " + CurrentScore );
			ShareButton.SetActive( true );
			
			//GameAnalytics
			GameAnalytics.RecordExhibitionEnd( CurrentScore );
		}
		else if( CurrentMode == GameMode.Tournament )
		{
			if( bPlayerWin )
			{
				++WinCount;
			}
			
			// Match ends after three sets, on two wins, or after losing the first two; for
			// example, losing set 1 and winning set 2 gives Round 2 and Win 1, which shows "Next
			// Set" and "1 - 1".
			if( RoundCount == 3 || WinCount == 2 || (RoundCount == 2 && WinCount == 0) )
			{
				MatchWinLabel.GetComponent<TranslatorMulti>().UpdateTranslate( WinCount == 2 ? "Win" : "Lose" );
				
				if( WinCount == 2 )
				{
					// A match win moves on to the next opponent, and a match loss returns to the
					// first; the unlock checks below read the updated value.
					++CurOpponentSelect;
				}
				else
				{
					CurOpponentSelect = 0;
				}
				
				//Unlock QuarterFinal court
				if( CurOpponentSelect == 4 )
				{
					PlayerPrefs.SetInt( "QuarterFinalUnlock", 1 );
				}
				
				//Unlock SemiFinal court
				if( CurOpponentSelect == 5 )
				{
					PlayerPrefs.SetInt( "SemiFinalUnlock", 1 );
				}
				
				//Unlock Final court
				if( CurOpponentSelect == 6 )
				{
					PlayerPrefs.SetInt( "FinalUnlock", 1 );
				}
				
				// Shown only when a whole tournament match ends, not after each set.
				AdsManager.ShowInterstitial();
				
				//GameAnalytics
				GameAnalytics.RecordTournamentEnd( TournamentManager.GetSeasonNum(), CurTournamentCountry, CurOpponentSelect, WinCount );
			}
			else
			{
				MatchWinLabel.GetComponent<TranslatorMulti>().UpdateTranslate( "Next Set" );
			}
			
			// Displays sets won and sets lost, the latter derived as RoundCount minus WinCount.
			MatchWinScoreLabel.GetComponent<Text>().text = "" + WinCount + " - " + (RoundCount-WinCount);
			ShareButton.SetActive( false );
		}
		
		MatchWinPanel.SetActive( true );
		OpponentStaminaFrame.SetActive( false );
		ScoreLabel.SetActive( false );
		
		//Close animation
		if( bPlayerWin )
		{
			// Win and lose animation flags are cleared once the panel is up, so the next
			// RestartMatch starts from a neutral pose.
			Player.GetComponentInChildren<CharacterAnimator>().bPlayWinAnim = false;
			Opponent.GetComponentInChildren<CharacterAnimator>().bPlayLoseAnim = false;
		}
		else
		{
			Player.GetComponentInChildren<CharacterAnimator>().bPlayLoseAnim = false;
			Opponent.GetComponentInChildren<CharacterAnimator>().bPlayWinAnim = false;
		}
		
		yield return new WaitForSeconds( 0.2f );
		
		//spectator win pose
		for( int i=0; i<Spec.Length; ++i )
			Spec[i].SetWinPose( false );
		
		// Re-enables taps; the next tap goes to UpdateInput, which continues the tournament,
		// starts the next set or restarts exhibition.
		bAbleToTap = true;
		PauseButton.SetActive( true );
	}
	
	void Update()
	{
		// Input is read before movement, so a tap is judged against the flight progress reached in
		// the previous frame.
		UpdateInput();
		
		//Check match completed
		if( bHaveWinner || bWaitingMatch )
		{
			// Clearing the tap here keeps a tap used on a panel from carrying into the next rally.
			bTapped = false;
			return;
		}
		
		// The shuttle updates first; when it starts a new flight, both characters see their stale
		// alpha above 1 in the same frame and plan legs toward the new target.
		UpdateShuttleball();
		UpdatePlayer();
		UpdateOpponent();
	}
	
	void UpdateInput()
	{
		//Update Input
		if( Input.GetKeyDown( KeyCode.Space) || Input.GetMouseButtonDown( 0 ) )
		{
			// Space or the left mouse button counts as a tap.
			if( !bTapped && bAbleToTap && !bPause ) 
			{
				//Check to next round of challenge
				if( RoundCount == 3 || WinCount == 2 || ( RoundCount == 2 && WinCount == 0 ) )
				{
					// The tournament counts as won once the opponent index has moved past the last
					// allowed opponent.
					if( CurOpponentSelect > MaxTournamentOpponent )
					{
						//Win the tournament
						GameUI.OpenCongratPanel();
					}
					else
					{
						GameUI.OpenChallengePanel( CurTournamentCountry, CurOpponentSelect );
					}
					
					MatchWinPanel.SetActive( false );
					bAbleToTap = false;
					
					//Reset set count
					RoundCount = 0;
					// Counters are zeroed here so that later taps and a new tournament match do
					// not see the finished match as still decided.
					WinCount = 0;
					
					return;
				}
				//Wait for start
				else if( bWaitingMatch )
				{
					StartCoroutine( DelayStartGame() );
					return;
				}
				//Retart game
				else if( bHaveWinner )
				{
					if( CurrentMode == GameMode.Exhibition )
					{
						// Exhibition restarts after a delay so a share button press can cancel it;
						// tournament restarts at once.
						StartCoroutine( DelayRestart() );
					}
					else if( CurrentMode == GameMode.Tournament )
					{
						RestartMatch();
					}
					return;
				}
				
				//Update the tap
				bTapped = true;
				
				// Hit window covers progress 0.8 to 0.98 inclusive, shown by the white and red
				// markers; for example, at speed 0.8 that is about 0.23 seconds.
				if( ShuttleMoveAlpha >= 0.8f && ShuttleMoveAlpha <= 0.98f )
				{
					bSuccessfullHit = true;
					UpdateGameRules();
				}
			}
		}
	}
	
	/// <summary>
	/// Applies the effect of one timed return, scoring in exhibition or draining the opponent in
	/// tournament.
	/// </summary>
	void UpdateGameRules()
	{
		if( CurrentMode == GameMode.Exhibition )
		{
			++CurrentScore;
			ScoreLabel.GetComponent<Text>().text = "" + CurrentScore;
			
			// Speed rises with score and caps at 2.8: a score of 15 gives 0.8 + 1.0 = 1.8.
			ShuttleMoveSpeed = 0.8f + Mathf.Min( 2.0f, (CurrentScore/30.0f) * 2.0f );
		}
		else if ( CurrentMode == GameMode.Tournament )
		{
			// A tap in the red zone (0.9 or later) adds 2 stamina and a tap in the white zone adds
			// 1; at a max of 10, five red-zone returns end the set.
			if( ShuttleMoveAlpha >= 0.9f )
			{
				CurrentOpponentStamina += 2;
			}
			else
			{
				++CurrentOpponentStamina;
			}
			
			CurrentOpponentStamina = Mathf.Min( CurrentOpponentStamina, MaxOpponentStamina );
			OpponentStaminaBar.GetComponent<RectTransform>().localScale = new Vector3( CurrentOpponentStamina/MaxOpponentStamina, 1.0f, 1.0f );
		}
	}

	//Win condition
	bool CheckWinCondition()
	{
		// Called only when a flight ends; the player loses if a flight toward them ends without a
		// timed tap, and a High shot has its shuttle sent back to the ground.
		if( bShuttleMoveToPlayer && !bSuccessfullHit )
		{
			if( Shuttleball.GetComponent<ShuttleballController>().GetServeStyle() == ShuttleballController.ServeStyle.High )
		   {
			   Shuttleball.GetComponent<ShuttleballController>().bResetToGround = true;
		   }
		
			if( CurrentMode == GameMode.Tournament )
			{
				// Only tournament counts sets; exhibition has no set counter.
				++RoundCount;
			}
			
			bHaveWinner = true;
			StartCoroutine( SetWinGame( false ) );
			return true;
		}
		else if( !bShuttleMoveToPlayer && CurrentOpponentStamina == MaxOpponentStamina )
		{
		   if( Shuttleball.GetComponent<ShuttleballController>().GetServeStyle() == ShuttleballController.ServeStyle.High )
		   {
			   Shuttleball.GetComponent<ShuttleballController>().bResetToGround = true;
		   }
		
			++RoundCount;
			
			bHaveWinner = true;
			StartCoroutine( SetWinGame( true ) );
			return true;
		}
		
		return false;
	}
	
	//Update shuttlecock physics
	void UpdateShuttleball()
	{
		//Shuttlecock reach to the end
		if( ShuttleMoveAlpha > 1.0f )
		{	
			//If win -> reset game
			if( CheckWinCondition() )
			{
				// A decided rally leaves the shuttle and alpha as they are; bHaveWinner then stops
				// Update from calling this again.
				return;
			}
		
			//New random location
			int RandomNum = Random.Range( 0, 9 );
			
			//Save previous position
			ShuttlePrevPosition = Shuttleball.transform.position;
			
			//If previous shot is high -> smash shot
			if( Shuttleball.GetComponent<ShuttleballController>().GetServeStyle() == ShuttleballController.ServeStyle.High )
			{
				// A High shot is always answered with a Smash, whose target is drawn from indices
				// 3 to 8 only, which keeps it out of row 0.
				Shuttleball.GetComponent<ShuttleballController>().SetServeStyle( ShuttleballController.ServeStyle.Smash );
				RandomNum = Random.Range( 3, 9 );
			}
			else
			{
				//Determine shot style by position
				int TotalShuttleHeight = RandomNum / 3 + ShuttleToNum / 3; //0,1,2 each
				// Style comes from the sum of the new and previous rows (index/3, 0 to 2 each):
				// new 7 after previous 1 gives 2 + 0 = 2, Normal; only a sum of 0 gives Low, and 3
				// or 4 gives High.
				if( TotalShuttleHeight == 0 )
				{
					///Bottom court is 0
					Shuttleball.GetComponent<ShuttleballController>().SetServeStyle( ShuttleballController.ServeStyle.Low );
				}
				else if( TotalShuttleHeight <= 2 )
				{
					//Middle court is 2
					Shuttleball.GetComponent<ShuttleballController>().SetServeStyle( ShuttleballController.ServeStyle.Normal );
				}
				else
				{
					//High court is 4
					Shuttleball.GetComponent<ShuttleballController>().SetServeStyle( ShuttleballController.ServeStyle.High );
				}
			}
			
			//Move shuttlecock from Player to Computer
			if( bShuttleMoveToPlayer )
			{
				// Flight to the opponent; side columns are shifted 10 units in x, 0,3,6 one way
				// and 2,5,8 the other, mirrored on the player's side.
				ShuttleMovePosition = P2HitPosition[RandomNum].transform.position;
				                                     
  				if( Shuttleball.GetComponent<ShuttleballController>().GetServeStyle() == ShuttleballController.ServeStyle.High )
				{
					// An opponent facing a High shot gets ready to smash it on the next shot.
					Opponent.GetComponentInChildren<CharacterAnimator>().SetSmashCondition();
				}
				else
				{
					//Change hit position according to shuttle position
					if( RandomNum == 0  || RandomNum == 3 || RandomNum == 6 )
					{
						if( Shuttleball.GetComponent<ShuttleballController>().GetServeStyle() != ShuttleballController.ServeStyle.High )
							ShuttleMovePosition.x += 10.0f;
					}
					else if( RandomNum == 2 || RandomNum == 5 || RandomNum == 8 )
					{
						if( Shuttleball.GetComponent<ShuttleballController>().GetServeStyle() != ShuttleballController.ServeStyle.High )
							ShuttleMovePosition.x -= 10.0f;
					}
				}
				
				// The shuttle now heads away from the player, so taps are blocked and success is
				// cleared, and the following flight toward the player must earn a timed tap.
				bShuttleMoveToPlayer = false;
				
				bTapped = false;
				bAbleToTap = false;
				bSuccessfullHit = false;
			}
			else
			{
				// Flight to the player, with x offsets mirrored from the opponent side.
				ShuttleMovePosition = P1HitPosition[RandomNum].transform.position;
				
				if( Shuttleball.GetComponent<ShuttleballController>().GetServeStyle() == ShuttleballController.ServeStyle.High )
				{
					Player.GetComponentInChildren<CharacterAnimator>().SetSmashCondition();
				}
				else
				{
					//Change hit position according to shuttle position
					if( RandomNum == 0  || RandomNum == 3 || RandomNum == 6 )
					{
						if( Shuttleball.GetComponent<ShuttleballController>().GetServeStyle() != ShuttleballController.ServeStyle.High )
							ShuttleMovePosition.x -= 10.0f;
					}
					else if( RandomNum == 2 || RandomNum == 5 || RandomNum == 8 )
					{
						if( Shuttleball.GetComponent<ShuttleballController>().GetServeStyle() != ShuttleballController.ServeStyle.High )
							ShuttleMovePosition.x += 10.0f;
					}
				}
				
				bShuttleMoveToPlayer = true;
				// Taps are allowed for this incoming flight only.
				bAbleToTap = true;
			}
			
			// The new target becomes the previous row for the next style choice and sets the
			// marker width.
			ShuttleToNum = RandomNum;
			// ShuttlePrevPosition was saved above as the start point, so this flight interpolates
			// from there to ShuttleMovePosition.
			ShuttleMoveAlpha = 0.0f;
			
			//Play FX
			int RandomAudio = Random.Range( 0, HitSoundFx.Length );
			AudioFx.PlayOneShot( HitSoundFx[ RandomAudio ] );
		}
		else
		{
			// Smash adds 0.5 to speed, for example 1.8 becomes 2.3; no extra is added while
			// paused, so the countdown with ShuttleMoveSpeed at 0 keeps the shuttle still.
			float MoveSpeed = ShuttleMoveSpeed + (Shuttleball.GetComponent<ShuttleballController>().GetServeStyle() == ShuttleballController.ServeStyle.Smash && !bPause ? 0.5f : 0.0f);
		
			//Update Shuttle Movement
			ShuttleMoveAlpha += Time.deltaTime * MoveSpeed;
			// The controller receives the raw alpha plus both endpoints, and that alpha can pass
			// 1.0 on the last frame of a flight.
			Shuttleball.GetComponent<ShuttleballController>().SetShuttleMovement( ShuttleMoveAlpha, ShuttlePrevPosition, ShuttleMovePosition );
			
			Shuttleball.GetComponent<ShuttleballController>().SetShuttleball( ShuttleMoveAlpha, bShuttleMoveToPlayer );
			
			// The move marker follows only the flight's y at x 0, and it stops updating once a tap
			// is made, so it stays at the tap height.
			Vector3 start = new Vector3( 0, 0, 0 );
			start.y = ShuttlePrevPosition.y;
			Vector3 end = new Vector3( 0, 0, 0 );
			end.y = ShuttleMovePosition.y;
			if( !bTapped ) MoveMarker.transform.position = Vector3.Lerp( start, end, ShuttleMoveAlpha );
			
			// The marker and hit zones are visible only while the shuttle comes toward the player.
			MoveMarker.SetActive( bShuttleMoveToPlayer );
			UpdateMarker( bShuttleMoveToPlayer );
		}
	}
	
	//Render marker
	void UpdateMarker( bool bShow )
	{
		// The red bar spans progress 0.90 to 0.98 and the white bar 0.80 to 0.90, each centered on
		// its band; for a flight from y 0 to y 100, red gets start 90 and end 98, so height is 4
		// and pos is 94.
		RedHitMarker.SetActive( bShow );
		WhiteHitMarker.SetActive( bShow );
		
		//Perfect marker
		float start = Mathf.Lerp( ShuttlePrevPosition.y, ShuttleMovePosition.y, 0.90f );
		float end = Mathf.Lerp( ShuttlePrevPosition.y, ShuttleMovePosition.y, 0.98f );
		float height = ( end - start ) / 2.0f;
		float pos = start + height;
		
		float width = 400.0f;
		// Bar width depends on the target row, 330, 348 or 375 for rows 0, 1 and 2.
		if( ShuttleToNum < 3) width = 330.0f;
		else if( ShuttleToNum < 6) width = 348.0f;
		else width = 375.0f;
		
		RedHitMarker.transform.localScale = new Vector3( width, height*6.0f, 1.0f );
		RedHitMarker.transform.position = new Vector3( 0.0f, pos, 0.0f );
		
		//Good marker
		start = Mathf.Lerp( ShuttlePrevPosition.y, ShuttleMovePosition.y, 0.80f );
		end = Mathf.Lerp( ShuttlePrevPosition.y, ShuttleMovePosition.y, 0.90f );
		height = ( end - start ) / 2.0f;
		pos = start + height;
		
		// White is drawn 10 units narrower than red.
		WhiteHitMarker.transform.localScale = new Vector3( width-10.0f, height*6.0f, 1.0f );
		WhiteHitMarker.transform.position = new Vector3( 0.0f, pos, 0.0f );
	}
	
	//Update Player Movement
	void UpdatePlayer()
	{
		if( PlayerMoveAlpha > 1.0f )
		{
			// A new leg starts in the same frame the shuttle picks its target, from wherever the
			// player stands now.
			PlayerPrevPosition = Player.transform.position;
			
			if( !bShuttleMoveToPlayer )
			{
				// While the shuttle heads to the opponent, the player walks back to spot 4, with a
				// return animation picked from where they ran out.
				PlayerMovePosition = P1HitPosition[4].transform.position;
				switch( PlayerMoveFrom )
				{
				case 0: Player.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.RightBack, false ); break;
				case 1: Player.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.Back, false ); break;
				case 2: Player.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.LeftBack, false ); break;
				case 3: Player.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.Right, false ); break;
				case 4: Player.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.Idle, false ); break;
				case 5: Player.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.Left, false ); break;
				case 6: Player.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.FrontRight, false ); break;
				case 7: Player.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.Front, false ); break;
				case 8: Player.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.FrontLeft, false ); break;
				default: break;
				}
				    
			}
			else
			{
				// While the shuttle heads to the player, they run to its target index, which is
				// cast straight to MoveState, while the return switch above names each state by
				// index.
				PlayerMoveFrom = ShuttleToNum;
				PlayerMovePosition = P1HitPosition[ShuttleToNum].transform.position;
				Player.GetComponentInChildren<CharacterAnimator>().SetMoveState( (CharacterAnimator.MoveState) (ShuttleToNum), true );
			}
			
			PlayerMoveAlpha = 0.0f;
		}
		else
		{
			// Sharing the shuttle's alpha makes the player arrive exactly when the shuttle does.
			PlayerMoveAlpha = ShuttleMoveAlpha;
			
			//Move Player
			Player.transform.position = Vector3.Lerp( PlayerPrevPosition, PlayerMovePosition,
				                                      PlayerMoveAlpha );
			//Update animation
			Player.GetComponentInChildren<CharacterAnimator>().UpdateAnimation( PlayerMoveAlpha );
		}
	}
	
	//Update Opponent Movement
	void UpdateOpponent()
	{
		if( OpponentMoveAlpha > 1.0f )
		{
			// Mirrors UpdatePlayer with the direction flag reversed, so the opponent returns to
			// spot 4 while the shuttle heads to the player.
			OpponentPrevPosition = Opponent.transform.position;
			
			if( bShuttleMoveToPlayer )
			{
				OpponentMovePosition = P2HitPosition[4].transform.position; 
				switch( OpponentMoveFrom )
				{
				case 0: Opponent.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.RightBack, false ); break;
				case 1: Opponent.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.Back, false ); break;
				case 2: Opponent.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.LeftBack, false ); break;
				case 3: Opponent.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.Right, false ); break;
				case 4: Opponent.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.Idle, false ); break;
				case 5: Opponent.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.Left, false ); break;
				case 6: Opponent.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.FrontRight, false ); break;
				case 7: Opponent.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.Front, false ); break;
				case 8: Opponent.GetComponentInChildren<CharacterAnimator>().SetMoveState( CharacterAnimator.MoveState.FrontLeft, false ); break;
				default: break;
				}	
			}
			else
			{
				// The opponent runs to the shuttle's target on its own side.
				OpponentMoveFrom = ShuttleToNum;
				OpponentMovePosition = P2HitPosition[ShuttleToNum].transform.position; 
				Opponent.GetComponentInChildren<CharacterAnimator>().SetMoveState( (CharacterAnimator.MoveState) (ShuttleToNum), true );
			}
			
			OpponentMoveAlpha = 0.0f;
		}
		else
		{
			// Tied to the shuttle's progress, just as the player is.
			OpponentMoveAlpha = ShuttleMoveAlpha;
	
			//Move Opponent
			Opponent.transform.position = Vector3.Lerp( OpponentPrevPosition, OpponentMovePosition,
				                                      OpponentMoveAlpha );
			
			//Update animation
			Opponent.GetComponentInChildren<CharacterAnimator>().UpdateAnimation( OpponentMoveAlpha );
		}
	}
	
	//Set stage setting pause
	public void PauseGame()
	{
		// A time scale of 0 freezes deltaTime and WaitForSeconds; speed is also saved and zeroed
		// so the countdown can run at normal time without the shuttle moving.
		AdsManager.ShowBanner();
	
		bPause = true;
		// bPause blocks taps in UpdateInput until the countdown clears it.
		bTapped = false;
		Time.timeScale = 0.0f;
		
		PauseShuttleSpeed = ShuttleMoveSpeed;
		ShuttleMoveSpeed = 0.0f;
		
		PauseButton.SetActive( false );
		if( CurrentMode == GameMode.Exhibition )
		{
			ScoreLabel.SetActive( false );
		}
		else if( CurrentMode == GameMode.Tournament )
		{
			OpponentStaminaFrame.SetActive( false );
		}
	}
	
	//Set stage setting for unpause
	public void UnPauseGame()
	{
		// The resume itself is deferred to UnpauseCountdown.
		AdsManager.CloseBanner();
	
		StartCoroutine( UnpauseCountdown() );
	}
	
	IEnumerator UnpauseCountdown()
	{
		ResumeCDLabel.SetActive( true );
		// Time scale is restored before waiting, or WaitForSeconds would never finish; speed stays
		// 0 and bPause stays true for the 3 seconds.
		Time.timeScale = 1.0f;
	
		ResumeCDLabel.GetComponent<Text>().text = "" + 3;
		yield return new WaitForSeconds(1.0f);
		ResumeCDLabel.GetComponent<Text>().text = "" + 2;
		yield return new WaitForSeconds(1.0f);
		ResumeCDLabel.GetComponent<Text>().text = "" + 1;
		yield return new WaitForSeconds(1.0f);
		
		if( CurrentMode == GameMode.Exhibition )
		{
			ScoreLabel.SetActive( true );
		}
		else if( CurrentMode == GameMode.Tournament )
		{
			OpponentStaminaFrame.SetActive( true );
		}
		
		PauseButton.SetActive( true );
		ResumeCDLabel.SetActive( false );
		// Speed and tapping come back only after the countdown, after the HUD is shown again.
		ShuttleMoveSpeed = PauseShuttleSpeed;
		bPause = false;
	}
	
	public void ButtonPressed()
	{
		// UI buttons call this so a DelayStartGame or DelayRestart started by the same tap does
		// nothing.
		bButtonClicked = true;
	}
	
	//Allow to share game result on Facebook
	public void ShareOnFacebook()
	{
		// Posts a feed share through the Facebook SDK with the current high score in the text; the
		// result goes to ShareCallback.
		System.Uri link = new System.Uri("http://www.studio.example/tapbadmintonrio2016.html");
	
		Facebook.Unity.FB.FeedShare(
			string.Empty,
			link,
			"Tap Badminton Rio 2016",
			"I have score the highscore of " + Highscore,
			"Download Tap Badminton Rio 2016 now!",
			new System.Uri( "https://media.example/share-image.png" ),
			string.Empty, 
			ShareCallback );
	}
	
	private void ShareCallback (IShareResult result)
	{
		// A cancelled share or one with an error only logs; SharedFB is set only when a post id
		// comes back, and success without an id just logs.
		if (result.Cancelled || !string.IsNullOrEmpty( result.Error ) )
		{
			Debug.Log ("ShareLink Error: "+result.Error);
		}
		else if (!string.IsNullOrEmpty(result.PostId))
		{
			Debug.Log (result.PostId);
			
			//Allow to unlock character
			PlayerPrefs.SetInt( "SharedFB", 1 );
		}
		else
		{
			Debug.Log ("ShareLink success!");
		}
	}
	
	//Character selection
	public void SelectCharacter( int Num )
	{
		//Spawn Player Prefab
		GameObject Temp = GameObject.Instantiate( PlayerPrefabs[ Num ],
		                                 P1HitPosition[4].transform.position,
		                                 new Quaternion( 0, 0, 0, 0 )
		                                 ) as GameObject;
		
		//Update animation content
		Player.GetComponentInChildren<CharacterAnimator>().MoveAimationSets = Temp.GetComponentInChildren<CharacterAnimator>().MoveAimationSets;
		// Instantiates the chosen prefab only to copy its five animation sets onto the existing
		// player's animator, then resets it and destroys the temporary copy, so the player object
		// and its position stay the same.
		Player.GetComponentInChildren<CharacterAnimator>().HitAnimationSets = Temp.GetComponentInChildren<CharacterAnimator>().HitAnimationSets;
		Player.GetComponentInChildren<CharacterAnimator>().SmashAnimationSets = Temp.GetComponentInChildren<CharacterAnimator>().SmashAnimationSets;
		Player.GetComponentInChildren<CharacterAnimator>().WinAnimationSet = Temp.GetComponentInChildren<CharacterAnimator>().WinAnimationSet;
		Player.GetComponentInChildren<CharacterAnimator>().LoseAnimationSet = Temp.GetComponentInChildren<CharacterAnimator>().LoseAnimationSet;
		
		Player.GetComponentInChildren<CharacterAnimator>().Reset();
		
		Destroy( Temp );
	}
	
	//Match against opponent
	public void SelectOpponent( int Num )
	{
		//Spawn Opponent Prefab
		GameObject Temp = GameObject.Instantiate( OpponentPrefabs[ Num ],
		                                 P2HitPosition[4].transform.position,
		                                 new Quaternion( 0, 0, 0, 0 )
		                                 ) as GameObject;
		
		//Update animation content
		Opponent.GetComponentInChildren<CharacterAnimator>().MoveAimationSets = Temp.GetComponentInChildren<CharacterAnimator>().MoveAimationSets;
		// Same copy-and-destroy approach for the opponent; Num must be a valid index, and
		// tournament passes CurOpponentSelect+1.
		Opponent.GetComponentInChildren<CharacterAnimator>().HitAnimationSets = Temp.GetComponentInChildren<CharacterAnimator>().HitAnimationSets;
		Opponent.GetComponentInChildren<CharacterAnimator>().SmashAnimationSets = Temp.GetComponentInChildren<CharacterAnimator>().SmashAnimationSets;
		Opponent.GetComponentInChildren<CharacterAnimator>().WinAnimationSet = Temp.GetComponentInChildren<CharacterAnimator>().WinAnimationSet;
		Opponent.GetComponentInChildren<CharacterAnimator>().LoseAnimationSet = Temp.GetComponentInChildren<CharacterAnimator>().LoseAnimationSet;
		
		Opponent.GetComponentInChildren<CharacterAnimator>().Reset();
		
		Destroy( Temp );
	}
}
