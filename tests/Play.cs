using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's scene and plays it as a user would, through the engine stand-in's frames
// and presses.
static class Play
{
    public const float Step = 1.0f / 60.0f;
    static readonly string Prefs = Path.Combine(Path.GetTempPath(), "badminton-test-prefs.txt");
    static readonly string Scores = Path.Combine(Path.GetTempPath(), "badminton-test-scores.json");
    static StringWriter log;

    // A start of the game; firstRun clears the save, the scores and the Facebook login first.
    public static void Start(bool firstRun = true)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Prefs);
        Environment.SetEnvironmentVariable("FB_SCORES_FILE", Scores);
        Environment.SetEnvironmentVariable("FB_USER", "alice");
        if (firstRun)
        {
            File.Delete(Prefs);
            File.Delete(Scores);
            Facebook.Unity.FB.LogOut();
        }
        Console.SetOut(log = new StringWriter());
        Scene.Build();
        Engine.Frame(Step);
    }

    public static string Log { get { return log.ToString(); } }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Step)); i++)
            Engine.Frame(Step);
    }

    public static void Tap()
    {
        Engine.PressMouse(0);
        Engine.Frame(Step);
    }

    public static void Key(KeyCode key)
    {
        Engine.PressKey(key);
        Engine.Frame(Step);
    }

    public static GameplayManager Gameplay { get { return GameObject.Find("GameplayManager").GetComponent<GameplayManager>(); } }
    public static GameUIManager UI { get { return GameObject.Find("GameUI").GetComponent<GameUIManager>(); } }
    public static TournamentManager Tournament { get { return GameObject.Find("TournamentManager").GetComponent<TournamentManager>(); } }

    public static string Text(GameObject label)
    {
        return label.GetComponent<Text>().text;
    }

    public static string Sprite(GameObject drawn)
    {
        return drawn.GetComponent<SpriteRenderer>() != null ? drawn.GetComponent<SpriteRenderer>().sprite.name : drawn.GetComponent<Image>().sprite.name;
    }

    // Taps once the move marker is inside the red (perfect) or white (good) band; false if no band came.
    public static bool Hit(bool perfect = true)
    {
        GameplayManager gameplay = Gameplay;
        GameObject band = perfect ? gameplay.RedHitMarker : gameplay.WhiteHitMarker;
        bool seenAway = !gameplay.MoveMarker.activeSelf;
        for (int i = 0; i < 600; i++)
        {
            Engine.Frame(Step);
            seenAway |= !gameplay.MoveMarker.activeSelf;
            float half = Math.Abs(band.transform.localScale.y / 6.0f);
            if (seenAway && gameplay.MoveMarker.activeSelf && Math.Abs(gameplay.MoveMarker.transform.position.y - band.transform.position.y) < half)
            {
                Tap();
                return true;
            }
        }
        return false;
    }

    // Taps the rally on from the start panel
    public static void StartRally()
    {
        Tap();
        Wait(0.3f);
    }

    public static void WinSet()
    {
        StartRally();
        for (int i = 0; i < 5; i++)
            Hit();
        Wait(4.0f);
    }

    public static void LoseSet()
    {
        StartRally();
        Wait(6.0f);
    }

    // The challenge panel of that country, then its match
    public static void PlayTournament(int country)
    {
        UI.SetupChallengePanel(country);
        UI.PlayTournamentPressed();
    }
}
