/*
 * Each test rebuilds the scene through Play.Start, which by default wipes the temp prefs file, the
 * scores file and the Facebook login, and then advances the engine in 1/60 s frames through taps,
 * key presses and waits. Results are read back from label text, sprite names, transform scales,
 * PlayerPrefs keys and the console text captured in Play.Log. The tests share those files and the
 * redirected console, so they rely on the assembly-wide switch that turns off parallel test runs.
 * DeserializeScores is the one check that calls a static method without starting the scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void TwoLossesInARowEndTheSeriesAndGoBackToTheSavedOpponent()
    {
        // SetSaveSlot(1, 1) stores opponent 1 as the saved opponent for country 1, which the last
        // asserts expect to come back after the series is lost.
        Play.Start();
        Play.Tournament.SetSaveSlot(1, 1);
        Play.PlayTournament(1);
        Play.LoseSet();
        Assert.Equal("Next Set", Play.Text(Play.Gameplay.MatchWinLabel));
        // Tapping the match panel after "Next Set" leads into the second set of the same series.
        Play.Tap();
        Play.LoseSet();
        Assert.Equal("Lose", Play.Text(Play.Gameplay.MatchWinLabel));
        Assert.Equal("0 - 2", Play.Text(Play.Gameplay.MatchWinScoreLabel));
        // After two lost sets the series is over, and the tap returns to the challenge panel with
        // the saved opponent selected.
        Play.Tap();
        Assert.Equal(1, Play.UI.GetTournamentOpponent());
        Assert.Equal("ChallengeSelected", Play.Sprite(Play.UI.ChallengeSlots[1]));
    }

    [Fact]
    public void ASplitSeriesEndsAfterTheThirdSet()
    {
        Play.Start();
        Play.PlayTournament(1);
        Play.LoseSet();
        Play.Tap();
        // After one loss and one win the series stands at 1 - 1, so a third set is still owed.
        Play.WinSet();
        Assert.Equal("Next Set", Play.Text(Play.Gameplay.MatchWinLabel));
        Assert.Equal("1 - 1", Play.Text(Play.Gameplay.MatchWinScoreLabel));
        Play.Tap();
        Play.WinSet();
        Assert.Equal("Win", Play.Text(Play.Gameplay.MatchWinLabel));
        Assert.Equal("2 - 1", Play.Text(Play.Gameplay.MatchWinScoreLabel));
    }

    [Fact]
    public void WinningTheLastOpponentUnlocksTheCourtShowsCongratulationsAndResetsTheSave()
    {
        Play.Start();
        // Opponent 3 is the last of the four challenge slots, so beating them finishes the
        // country.
        Play.Tournament.SetSaveSlot(0, 3);
        Play.PlayTournament(0);
        Play.WinSet();
        Play.Tap();
        Play.WinSet();
        // The court unlock is written as soon as the second set is won, before the panel is tapped
        // away.
        Assert.Equal(1, PlayerPrefs.GetInt("QuarterFinalUnlock"));
        Play.Tap();
        Assert.True(Play.UI.CongratPanel.activeSelf);
        Assert.Equal("Congrat-Olympic", Play.Sprite(Play.UI.CongratBG));
        // The save slot goes back to 0 after the congratulations panel appears, so the country
        // starts again from its first opponent.
        Assert.Equal(0, Play.Tournament.GetSaveSlot(0));
    }

    [Fact]
    public void APerfectTapFillsTwoStaminaAndAGoodOneOne()
    {
        Play.Start();
        Play.PlayTournament(1);
        Play.StartRally();
        Play.Hit(perfect: true);
        // Stamina is read from the bar's x scale, 0.1 per unit: a perfect tap gives 0 + 0.2 = 0.2,
        // and a good tap then adds 0.1 for 0.3, compared to four decimal places.
        Assert.Equal(0.2f, Play.Gameplay.OpponentStaminaBar.transform.localScale.x, 4);
        Play.Hit(perfect: false);
        Assert.Equal(0.3f, Play.Gameplay.OpponentStaminaBar.transform.localScale.x, 4);
    }

    [Fact]
    public void ATapBeforeTheWindowMissesAndGetsNoSecondTry()
    {
        Play.Start();
        Play.UI.PlayExhibitionPressed();
        Play.StartRally();
        // Polls one frame at a time, because Wait rounds Step to exactly one frame, until the move
        // marker first shows.
        while (!Play.Gameplay.MoveMarker.activeSelf)
            Play.Wait(Play.Step);
        Play.Wait(0.3f);
        // Each Tap runs one frame, so ninety taps cover 1.5 s; the score still reading "0" shows
        // that none of these taps counted.
        for (int i = 0; i < 90; i++)
            Play.Tap();
        Assert.Equal("0", Play.Text(Play.Gameplay.ScoreLabel));
        Play.Wait(3.0f);
        Assert.True(Play.Gameplay.MatchWinPanel.activeSelf);
    }

    [Fact]
    public void TheFirstStartSavesOnlyS1C1UnlockedAndLaterStartsKeepTheSave()
    {
        Play.Start();
        Assert.Equal(1, Play.Tournament.GetSeasonNum());
        for (int season = 1; season <= 2; season++)
        {
            for (int country = 1; country <= 6; country++)
            {
                // The default of -1 tells a missing key from a stored 0, so all twelve season and
                // country keys must exist, with only S1C1 set to 1.
                Assert.Equal(season == 1 && country == 1 ? 1 : 0, PlayerPrefs.GetInt("S" + season + "C" + country, -1));
                Assert.Equal(0, PlayerPrefs.GetInt("S" + season + "C" + country + "Saved", -1));
            }
        }
        Play.Tournament.UnlockCountry(2);
        // Passing firstRun false keeps the prefs file, so the unlock saved before the restart must
        // still be there.
        Play.Start(firstRun: false);
        Assert.True(Play.Tournament.GetCountryUnlock(2));
    }

    [Fact]
    public void ChallengeSlotsAreReversedAndTheSaveMarkerFollowsTheOpponentNumber()
    {
        Play.Start();
        Play.Tournament.SetSaveSlot(0, 1);
        Play.UI.SetupChallengePanel(0);
        GameObject[] slots = Play.UI.ChallengeSlots;
        Assert.Equal(new[] { "Momo Sato", "Axel Berg", "Kim Sora", "Lee Tan" }, slots.Select(s => s.GetComponentsInChildren<Text>()[0].text).ToArray());
        // The saved marker is the second Image under each slot; opponent 1 lands on slot 2, which
        // fits slot = 3 - opponent.
        Assert.Equal(new[] { false, false, true, false }, slots.Select(s => s.GetComponentsInChildren<Image>()[1].gameObject.activeSelf).ToArray());
        Assert.Equal("ChallengeSelected", Play.Sprite(slots[2]));

        // A nonzero opponent handed in is kept over the save slot.
        Play.UI.OpenChallengePanel(0, 3);
        // Opponent 3 gives slot 3 - 3 = 0, so only the first slot is selected, whatever the save
        // slot holds.
        Assert.Equal(new[] { "ChallengeSelected", "ChallengeDeselected", "ChallengeDeselected", "ChallengeDeselected" }, slots.Select(Play.Sprite).ToArray());
        Assert.Equal("Stage-Olympic", Play.Sprite(Play.Gameplay.Stage));
    }

    [Fact]
    public void ServeStylesShapeTheFlight()
    {
        Play.Start();
        ShuttleballController shuttle = GameObject.Find("Shuttleball(Clone)").GetComponent<ShuttleballController>();
        // Each row holds a style, a flight time, the expected ball scale, shadow scale and ball
        // height, and the sprite name; the two Smash rows show the result depends on the time as
        // well as the style.
        var cases = new[]
        {
            (ShuttleballController.ServeStyle.Low, 0.8f, 9.0f, 9.0f, 10.0f, "Shuttle-Fall-Toward"),
            (ShuttleballController.ServeStyle.High, 0.5f, 11.5f, 6.0f, 15.0f, "Shuttle-Rise-Toward"),
            (ShuttleballController.ServeStyle.Smash, 0.7f, 10.0f, 7.5f, 12.5f, "Shuttle-Peak-Toward"),
            (ShuttleballController.ServeStyle.Smash, 0.2f, 15.0f, 5.0f, 25.0f, "Shuttle-Peak-Toward"),
        };
        foreach (var (style, t, ball, shadow, height, sprite) in cases)
        {
            shuttle.SetServeStyle(style);
            // With true as the second argument the expected sprites end in "Toward", while the
            // call with false below expects "Away".
            shuttle.SetShuttleball(t, true);
            Assert.Equal(ball, shuttle.Ball.transform.localScale.x, 3);
            Assert.Equal(shadow, shuttle.Shadow.transform.localScale.x, 3);
            Assert.Equal(height, shuttle.Ball.transform.localPosition.y, 3);
            Assert.Equal(sprite, Play.Sprite(shuttle.Ball));
        }

        // Between 0.5 and 0.6 a normal flight only changes the sprite; past the net the order is 3, at the end 1.
        shuttle.SetServeStyle(ShuttleballController.ServeStyle.Normal);
        shuttle.transform.position = new Vector3(0, 50);
        shuttle.SetShuttleball(0.55f, false);
        Assert.Equal(25.0f, shuttle.Ball.transform.localPosition.y, 3);
        Assert.Equal("Shuttle-Peak-Away", Play.Sprite(shuttle.Ball));
        Assert.Equal(3, shuttle.Ball.GetComponent<SpriteRenderer>().sortingOrder);
        shuttle.SetShuttleball(1.0f, false);
        Assert.Equal(1, shuttle.Ball.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void TheTitleLogoPlaysEveryFrameOnceThenLoopsItsRange()
    {
        Play.Start();
        // Five seconds lets the logo get through its first full pass, so the 90 frames sampled
        // afterwards see only the looped range.
        Play.Wait(5.0f);
        var seen = new HashSet<string>();
        for (int i = 0; i < 90; i++)
        {
            Play.Wait(Play.Step);
            seen.Add(Play.Sprite(Play.UI.TitleLogo.gameObject));
        }
        // The names are sorted because a HashSet keeps no order.
        Assert.Equal(new[] { "TitleLogo-2", "TitleLogo-3", "TitleLogo-4" }, seen.OrderBy(s => s).ToArray());
    }

    [Fact]
    public void TranslatorMultiReplacesInWordsOrder()
    {
        Play.Start();
        GameObject.Find("LanguageManager").GetComponent<LanguageManager>().SelectChineseS();
        Play.UI.PlayExhibitionPressed();
        Assert.Equal("最高分 0", Play.Text(Play.Gameplay.MatchTextLabel));

        TranslatorMulti label = Play.Gameplay.MatchTextLabel.GetComponent<TranslatorMulti>();
        // Language 0 picks the first entry of each TranslateText array.
        label.CurrentLanguage = 0;
        label.Words = new[]
        {
            new TranslatorMulti.Translate { OriginalText = "A", TranslateText = new[] { "B" } },
            new TranslatorMulti.Translate { OriginalText = "B", TranslateText = new[] { "C" } },
        };
        // "A" becomes "B" and then "C", so each entry works on the output of the entry before it,
        // in list order.
        label.UpdateTranslate("A");
        Assert.Equal("C", Play.Text(label.gameObject));
    }

    [Fact]
    public void DeserializeScoresWithoutDataIsEmpty()
    {
        // A reply with no "data" array gives an empty list instead of failing.
        Assert.Empty(FacebookManager.DeserializeScores("{\"error\":{\"message\":\"no token\"}}"));
        Assert.Single(FacebookManager.DeserializeScores("{\"data\":[{\"score\":3,\"user\":{\"id\":\"1\",\"name\":\"a\"}}]}"));
    }

    [Fact]
    public void SignedOutShareAndScoresLogTheErrorAndChangeNothing()
    {
        Play.Start();
        Play.Gameplay.ShareOnFacebook();
        // Pressing A runs the score request; signed out, its callback logs the error reply.
        Play.Key(KeyCode.A);
        Assert.Contains("ShareLink Error: The user must be logged in to share.", Play.Log);
        Assert.Contains("Score Result Callback:{\"error\"", Play.Log);
        // No "USER:" line and no SharedFB key means that neither the failed share nor the failed
        // score request stored anything.
        Assert.DoesNotContain("USER:", Play.Log);
        Assert.False(PlayerPrefs.HasKey("SharedFB"));
    }

    [Fact]
    public void CharacterFramesFollowTheMoveTheHitAndTheSmash()
    {
        Play.Start();
        CharacterAnimator animator = GameObject.Find("Player1(Clone)").GetComponentInChildren<CharacterAnimator>();
        // Sets the animation progress to alpha and returns the sprite name that results.
        string Frame(float alpha) { animator.UpdateAnimation(alpha); return Play.Sprite(animator.gameObject); }

        animator.SetMoveState(CharacterAnimator.MoveState.Back, true);
        // The back move plays move frames early in the flight and switches to hit frames somewhere
        // between 0.7 and 0.82.
        Assert.Equal(new[] { "Player1-Move-Back-0", "Player1-Move-Back-2", "Player1-Hit-Back-0", "Player1-Hit-Back-2" },
                     new[] { Frame(0.1f), Frame(0.7f), Frame(0.82f), Frame(1.0f) });
        animator.SetSmashCondition();
        animator.SetMoveState(CharacterAnimator.MoveState.Front, true);
        Assert.Equal("Player1-Smash-Front-1", Frame(0.9f));
        animator.SetMoveState(CharacterAnimator.MoveState.Front, false);
        // When the flag is false the move frames run backwards, from frame 2 at 0.1 to frame 0 at
        // 1.0.
        Assert.Equal(new[] { "Player1-Move-Front-2", "Player1-Move-Front-0" }, new[] { Frame(0.1f), Frame(1.0f) });
        animator.SetMoveState(CharacterAnimator.MoveState.Front, true);
        // Once the move state has been set again, the hit frame shows in place of the smash frame.
        Assert.Equal("Player1-Hit-Front-1", Frame(0.9f));
    }

    [Fact]
    public void WinAndLoseFramesLoopByTimeUntilReset()
    {
        Play.Start();
        CharacterAnimator animator = GameObject.Find("Opponent1(Clone)").GetComponentInChildren<CharacterAnimator>();
        animator.bPlayWinAnim = true;
        // Wait(0.12) rounds to 7 frames, about 0.117 s, and the four win frames cycle 1, 2, 3, 0
        // and back to 1 over five steps.
        string[] frames = Enumerable.Range(0, 5).Select(i => { Play.Wait(0.12f); return Play.Sprite(animator.gameObject); }).ToArray();
        Assert.Equal(new[] { "Opponent1-Win-1", "Opponent1-Win-2", "Opponent1-Win-3", "Opponent1-Win-0", "Opponent1-Win-1" }, frames);
        animator.bPlayWinAnim = false;
        animator.bPlayLoseAnim = true;
        Play.Wait(0.05f);
        Assert.Equal("Opponent1-Lose-0", Play.Sprite(animator.gameObject));

        animator.Reset();
        Assert.False(animator.bPlayLoseAnim);
        Play.Wait(0.5f);
        // With every flag cleared by Reset, the animator falls back to the first idle frame.
        Assert.Equal("Opponent1-Move-Idle-0", Play.Sprite(animator.gameObject));
    }
}
