/*
 * Runs the example's game scene through the Play helper, one xunit Fact per feature: splash and
 * menu, language, exhibition and tournament matches, pause, saved progress, Facebook, ads and
 * analytics, character reskins, shuttle flight and the crowd. Each test opens with Play.Start, and
 * some call it again with firstRun: false to check what a later start keeps. Assertions read the
 * scene through GameObject.Find, component lookups and Play's Text and Sprite helpers, and read
 * sounds and service calls from the [sound], [Facebook], [Ads] and [Analytics] lines in Play.Log.
 * Time is advanced with Play.Wait, and input comes through Play.Tap, Play.Key and Play.Hit.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One short test a job of ../shared/PROJECT.md, through the example's scene.
public class JobTests
{
    /// <summary>
    /// After 4 s of frames the splash must have played both logo sounds in that order, started the
    /// menu music and left the scene, and the title logo must have moved off its first sprite; "\r"
    /// is stripped so the two-line match holds whatever newline the console writes.
    /// </summary>
    [Fact]
    public void StartShowsSplashThenMenuAndTheLanguagePanelOnTheFirstRunOnly()
    {
        Play.Start();
        Play.Wait(4.0f);
        Assert.Contains("[sound] Logo-Appear\n[sound] Logo-Shine", Play.Log.Replace("\r", ""));
        Assert.Contains("[sound] music Music-Menu", Play.Log);
        Assert.Null(GameObject.Find("SplashScreen"));
        Assert.NotEqual("TitleLogo-0", Play.Sprite(Play.UI.TitleLogo.gameObject));
        Assert.True(Play.UI.LanguagePanel.activeSelf);

        // A start that is not a first run must leave the language panel hidden.
        Play.Start(firstRun: false);
        Assert.False(Play.UI.LanguagePanel.activeSelf);
    }

    [Fact]
    public void LanguageChangesTextsAndIsKeptForTheNextStart()
    {
        Play.Start();
        // Choosing Japanese must change the first menu Text at once and the season title once the
        // tournament panel is set up.
        GameObject.Find("LanguageManager").GetComponent<LanguageManager>().SelectJapanase();
        Assert.Equal("エキシビション", Play.UI.MenuPanel.GetComponentsInChildren<Text>()[0].text);
        Play.UI.SetupTournamentPanel();
        Assert.Equal("シーズン 1", Play.Text(Play.UI.SeasonTitleText));

        // Both texts stay Japanese after a restart that is not a first run, so the choice must
        // survive into a fresh scene.
        Play.Start(firstRun: false);
        Assert.Equal("エキシビション", Play.UI.MenuPanel.GetComponentsInChildren<Text>()[0].text);
        Play.UI.SetupTournamentPanel();
        Assert.Equal("シーズン 1", Play.Text(Play.UI.SeasonTitleText));
    }

    [Fact]
    public void ExhibitionScoresTapsEndsOnAMissAndSavesTheHighscore()
    {
        Play.Start();
        Play.UI.PlayExhibitionPressed();
        // On a first run the start panel shows a highscore of 0 before any rally.
        Assert.Equal("HIGHSCORE 0", Play.Text(Play.Gameplay.MatchTextLabel));
        Play.StartRally();
        Assert.True(Play.Hit());
        Assert.True(Play.Hit());
        // Two successful hits give a score of 2.
        Assert.Equal("2", Play.Text(Play.Gameplay.ScoreLabel));
        // With no more taps the rally ends within 7 s, and 2 becomes the highscore in the win
        // labels and in PlayerPrefs under "Highscore".
        Play.Wait(7.0f);
        Assert.True(Play.Gameplay.MatchWinPanel.activeSelf);
        Assert.Equal("HIGHSCORE 2", Play.Text(Play.Gameplay.MatchWinLabel));
        Assert.Equal("SCORE 2", Play.Text(Play.Gameplay.MatchWinScoreLabel));
        Assert.Equal(2, PlayerPrefs.GetInt("Highscore"));

        // A tap and 0.3 s bring back the start panel, which now shows the stored highscore of 2.
        Play.Tap();
        Play.Wait(0.3f);
        Assert.True(Play.Gameplay.MatchStartPanel.activeSelf);
        Assert.Equal("HIGHSCORE 2", Play.Text(Play.Gameplay.MatchTextLabel));
    }

    [Fact]
    public void TournamentPanelShowsTheSeasonAndTheUnlockedCountries()
    {
        Play.Start();
        Play.Tournament.UnlockCountry(3);
        Play.UI.SetupTournamentPanel();
        Assert.Equal("Season 1", Play.Text(Play.UI.SeasonTitleText));
        bool[] unlocked = Play.UI.CountryButton.Select(b => b.GetComponent<Button>().interactable).ToArray();
        // After UnlockCountry(3) the first and third buttons are expected to be interactable and
        // the other three not.
        Assert.Equal(new[] { true, false, true, false, false }, unlocked);
    }

    [Fact]
    public void ChallengePanelShowsOpponentsReversedAndSetsUpTheMatch()
    {
        Play.Start();
        // Another country's opponent number does not carry over.
        Play.Tournament.SetSaveSlot(0, 3);
        // Setting up panel 0 before panel 1 shows that country 0's saved slot does not change
        // country 1: three of four slots active, names in reverse order, only the third marked by
        // its second Image and the ChallengeSelected sprite.
        Play.UI.SetupChallengePanel(0);
        Play.UI.SetupChallengePanel(1);
        GameObject[] slots = Play.UI.ChallengeSlots;
        Assert.Equal("CHINA", Play.Text(Play.UI.ChallengeTitle));
        Assert.Equal(new[] { true, true, true, false }, slots.Select(s => s.activeSelf).ToArray());
        Assert.Equal(new[] { "Zhao Jun", "Wang Yi", "Chen Lu" }, slots.Take(3).Select(s => s.GetComponentsInChildren<Text>()[0].text).ToArray());
        Assert.Equal(new[] { false, false, true }, slots.Take(3).Select(s => s.GetComponentsInChildren<Image>()[1].gameObject.activeSelf).ToArray());
        Assert.Equal("ChallengeSelected", Play.Sprite(slots[2]));
        Assert.Equal("Stage-China", Play.Sprite(Play.Gameplay.Stage));
        // The expected speed works out to 0.8 + 0.1667 * 2 = 1.1333, compared to four decimal
        // places.
        Assert.Equal(0.8f + 5.0f / 30.0f * 2.0f, Play.Gameplay.ShuttleMoveSpeed, 4);
    }

    [Fact]
    public void TournamentSeriesWonMovesToTheNextOpponent()
    {
        Play.Start();
        // Each won set reports a running score, "1 - 0" after the first and "2 - 0" with "Win"
        // after the second.
        Play.PlayTournament(1);
        Assert.Equal("SET 1", Play.Text(Play.Gameplay.MatchTextLabel));
        Play.WinSet();
        Assert.Equal("Next Set", Play.Text(Play.Gameplay.MatchWinLabel));
        Assert.Equal("1 - 0", Play.Text(Play.Gameplay.MatchWinScoreLabel));
        // The label must read "SET 2" right after the tap, with no Wait in between.
        Play.Tap();
        Assert.Equal("SET 2", Play.Text(Play.Gameplay.MatchTextLabel));
        Play.WinSet();
        Assert.Equal("Win", Play.Text(Play.Gameplay.MatchWinLabel));
        Assert.Equal("2 - 0", Play.Text(Play.Gameplay.MatchWinScoreLabel));

        // After the won series the challenge panel and its home button come back, and the opponent
        // moves from 0 to 1, which the second slot's selected sprite shows.
        Play.Tap();
        Assert.True(Play.UI.ChallengePanel.activeSelf);
        Assert.True(Play.UI.ChallaengeHomeButton.activeSelf);
        Assert.Equal(1, Play.UI.GetTournamentOpponent());
        Assert.Equal("ChallengeSelected", Play.Sprite(Play.UI.ChallengeSlots[1]));
    }

    [Fact]
    public void PauseFreezesPlayAndResumeCountsDown()
    {
        Play.Start();
        Play.UI.PlayExhibitionPressed();
        Play.StartRally();
        // Half a second into the rally the ball is in flight; 2 s of frames while paused must not
        // move it.
        Play.Wait(0.5f);
        GameObject ball = GameObject.Find("Shuttleball(Clone)");
        Play.Gameplay.PauseGame();
        Vector3 paused = ball.transform.position;
        Play.Wait(2.0f);
        Assert.Equal(paused, ball.transform.position);

        // The countdown starts at 3 and drops one per second; after 1 + 1 + 1.1 = 3.1 s the label
        // is hidden and the ball moves again.
        Play.Gameplay.UnPauseGame();
        Assert.Equal("3", Play.Text(Play.Gameplay.ResumeCDLabel));
        Play.Wait(1.0f);
        Assert.Equal("2", Play.Text(Play.Gameplay.ResumeCDLabel));
        Play.Wait(1.0f);
        Assert.Equal("1", Play.Text(Play.Gameplay.ResumeCDLabel));
        Assert.Equal(paused, ball.transform.position);
        Play.Wait(1.1f);
        Assert.False(Play.Gameplay.ResumeCDLabel.activeSelf);
        Assert.NotEqual(paused, ball.transform.position);

        // A smash stays put through the countdown too.
        ShuttleballController shuttle = ball.GetComponent<ShuttleballController>();
        // Hits, each followed by 0.3 s, repeat until the shuttle's serve style is Smash.
        do
        {
            Assert.True(Play.Hit());
            Play.Wait(0.3f);
        } while (shuttle.GetServeStyle() != ShuttleballController.ServeStyle.Smash);
        Play.Gameplay.PauseGame();
        paused = ball.transform.position;
        Play.Gameplay.UnPauseGame();
        // 2.9 s is under the three-second countdown, so a smashed ball must still be where it was
        // paused.
        Play.Wait(2.9f);
        Assert.Equal(paused, ball.transform.position);
    }

    [Fact]
    public void BackMenuShowsTheMenuOnly()
    {
        Play.Start();
        Play.UI.TournamentPanel.SetActive(true);
        Play.UI.OpenChallengePanel(1, 0);
        // BackMenu must close both open panels and leave only the menu showing.
        Play.UI.BackMenu();
        Assert.True(Play.UI.MenuPanel.activeSelf);
        Assert.False(Play.UI.TournamentPanel.activeSelf);
        Assert.False(Play.UI.ChallengePanel.activeSelf);
    }

    [Fact]
    public void ProgressIsSavedUnlockedAndShown()
    {
        Play.Start();
        TournamentManager tournament = Play.Tournament;
        tournament.SetSaveSlot(2, 1);
        Assert.Equal(1, tournament.GetSaveSlot(2));
        // Opening country 2 at opponent 2 and calling SetAdsSaveSlot raises that country's saved
        // slot from 1 to 2 and marks the first slot.
        Play.UI.OpenChallengePanel(2, 2);
        tournament.SetAdsSaveSlot();
        Assert.Equal(2, tournament.GetSaveSlot(2));
        Assert.True(Play.UI.ChallengeSlots[0].GetComponentsInChildren<Image>()[1].gameObject.activeSelf);

        tournament.UnlockSeason(2);
        tournament.UnlockCountry(1);
        Assert.Equal(2, tournament.GetSeasonNum());
        // The key "S2C1" carries the season 2 and country 1 just unlocked.
        Assert.Equal(1, PlayerPrefs.GetInt("S2C1"));
        Play.UI.OpenSaveInfoPanel();
        Assert.True(Play.UI.SaveInfoPanel.activeSelf);
    }

    [Fact]
    public void ShareOnFacebookPostsAndSetsSharedFB()
    {
        Play.Start();
        // Key D logs in, so ShareOnFacebook posts as the logged-in user and must leave timeScale
        // at its normal 1.
        Play.Key(KeyCode.D);
        Play.Gameplay.ShareOnFacebook();
        Assert.Contains("[Facebook] alice posted \"Tap Badminton Rio 2016\"", Play.Log);
        Assert.Equal(1, PlayerPrefs.GetInt("SharedFB"));
        Assert.Equal(1.0f, Time.timeScale);
    }

    [Fact]
    public void FacebookKeysLogInPostAndListScoresHighestFirst()
    {
        Play.Start();
        Assert.Contains("[Facebook] app activated", Play.Log);
        Play.Key(KeyCode.D);
        Assert.True(FB.IsLoggedIn);
        Play.Key(KeyCode.S);
        FB.LogOut();
        // Setting FB_USER changes the process environment, so it also holds for whatever runs
        // after this test in the same process.
        System.Environment.SetEnvironmentVariable("FB_USER", "bob");
        Play.Key(KeyCode.D);
        GameObject.Find("FacebookManager").GetComponent<FacebookManager>().SetScore(25);
        Play.Key(KeyCode.A);
        // Key A lists scores highest first, so bob's 25 must come before alice's 10.
        Assert.Matches("USER: bob - 25\\s+USER: alice - 10", Play.Log);
    }

    [Fact]
    public void SelectCharacterAndOpponentReskin()
    {
        Play.Start();
        // Indexes count from 0: character 1 shows Player2 sprites on the Player1 clone, and
        // opponent 2 shows Opponent3 sprites on the Opponent1 clone.
        Play.Gameplay.SelectCharacter(1);
        Play.Gameplay.SelectOpponent(2);
        Assert.Equal("Player2-Move-Idle-0", GameObject.Find("Player1(Clone)").GetComponentInChildren<SpriteRenderer>().sprite.name);
        Assert.Equal("Opponent3-Move-Idle-0", GameObject.Find("Opponent1(Clone)").GetComponentInChildren<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ShuttleSizeHeightShadowAndSpriteFollowTheFlight()
    {
        Play.Start();
        ShuttleballController shuttle = GameObject.Find("Shuttleball(Clone)").GetComponent<ShuttleballController>();
        shuttle.SetServeStyle(ShuttleballController.ServeStyle.Normal);
        shuttle.SetShuttleball(0.2f, true);
        Assert.Equal(new Vector3(10, 10, 1), shuttle.Ball.transform.localScale);
        Assert.Equal(12.5f, shuttle.Ball.transform.localPosition.y, 3);
        Assert.Equal(7.5f, shuttle.Shadow.transform.localScale.x, 3);
        Assert.Equal("Shuttle-Rise-Toward", Play.Sprite(shuttle.Ball));
        Assert.Equal(5, shuttle.Ball.GetComponent<SpriteRenderer>().sortingOrder);

        // Setting bResetToGround drops the ball; within 0.6 s the flag clears, the height reaches
        // 0 and the sprite turns to the falling one.
        shuttle.bResetToGround = true;
        Play.Wait(0.6f);
        Assert.False(shuttle.bResetToGround);
        Assert.Equal(0.0f, shuttle.Ball.transform.localPosition.y);
        Assert.Equal("Shuttle-Fall-Toward", Play.Sprite(shuttle.Ball));

        // A second drop starts from the top again.
        shuttle.bResetToGround = true;
        Play.Wait(0.1f);
        Assert.True(shuttle.Ball.transform.localPosition.y > 0.0f);
    }

    [Fact]
    public void CrowdChangesPoseAndCheersThroughAResult()
    {
        Play.Start();
        SpectatorController[] crowd = Object.FindObjectsOfType<SpectatorController>();
        foreach (SpectatorController spectator in crowd)
            spectator.MaxTimeFrame = 0.0f;
        var poses = new System.Collections.Generic.HashSet<string>();
        for (int frame = 0; frame < 720; frame++)
        {
            Play.Wait(Play.Step);
            poses.Add(Play.Sprite(crowd[0].gameObject) + crowd[0].GetComponent<SpriteRenderer>().flipX);
        }
        Assert.True(poses.Count > 1);

        // A cheer steps through the frames in order, one every 0.1 s, while the result shows.
        Play.UI.PlayExhibitionPressed();
        Play.StartRally();
        CharacterAnimator player = GameObject.Find("Player1(Clone)").GetComponentInChildren<CharacterAnimator>();
        // Steps run until the player's lose animation flag is set, which marks the shown result.
        while (!player.bPlayLoseAnim)
            Play.Wait(Play.Step);
        int[] steps = new int[crowd.Length];
        string[] shown = crowd.Select(c => Play.Sprite(c.gameObject)).ToArray();
        for (int frame = 0; frame < 130; frame++)
        {
            Play.Wait(Play.Step);
            for (int i = 0; i < crowd.Length; i++)
            {
                string now = Play.Sprite(crowd[i].gameObject);
                // A change counts as a step only when the new name ends in the next number modulo
                // 4: from "X-3" the expected next name ends in "-0", so skipped or repeated frames
                // do not count.
                if (now != shown[i] && now.EndsWith("-" + (int.Parse(shown[i].Split('-')[1]) + 1) % 4))
                    steps[i]++;
                shown[i] = now;
            }
        }
        Assert.True(steps.Max() >= 4);
    }

    [Fact]
    public void AdsAndAnalyticsFollowTheMatch()
    {
        Play.Start();
        Play.UI.PlayExhibitionPressed();
        // Inside a character class "$" is literal, so "[^$]*" spans any text and newlines between
        // banner shown and banner closed.
        Assert.Contains("[Ads] interstitial loaded\n[Ads] banner shown", Play.Log.Replace("\r", ""));
        Play.StartRally();
        Assert.Matches("banner shown[^$]*banner closed", Play.Log);
        Play.Wait(7.0f);
        Assert.Contains("[Analytics] exhibition end: score 0", Play.Log);

        // Two lost sets in a tournament must show an interstitial and log the series end with no
        // wins.
        Play.PlayTournament(1);
        Play.LoseSet();
        Play.Tap();
        Play.LoseSet();
        Assert.Contains("[Ads] interstitial shown", Play.Log);
        Assert.Contains("[Analytics] tournament end: season 1, country 1, opponent 0, wins 0", Play.Log);
    }
}
