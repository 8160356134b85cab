// The example's scene: builds in code what the game's Unity scene holds (no Unity scene files):
// the managers, the UI panels, the court, the prefabs, blank placeholder sprites and clips named
// by their role, the tournament data and the translations, with every field the scripts use filled.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Index 0 is the Olympic event and 1 to 5 the countries; StageBackgrounds, CongratCountryBG
    /// and the rows of OpponentNames follow this order, while the five country buttons start at
    /// China, so CountryButton1 stands for Countries[1].
    /// </summary>
    static readonly string[] Countries = { "Olympic", "China", "Thailand", "Indonesia", "England", "Denmark" };

    /// <summary>
    /// BuildTournamentData reads row OpponentNames[country] for each index of Countries, so there
    /// must be one row per country; the Olympic row has four opponents, the others three.
    /// </summary>
    static readonly string[][] OpponentNames =
    {
        new[] { "Lee Tan", "Kim Sora", "Axel Berg", "Momo Sato" },
        new[] { "Chen Lu", "Wang Yi", "Zhao Jun" },
        new[] { "Somchai", "Niran", "Kasem" },
        new[] { "Budi", "Agus", "Hendra" },
        new[] { "Smith", "Jones", "Brown" },
        new[] { "Hansen", "Jensen", "Nielsen" },
    };

    // Every word the code passes to UpdateTranslate, in English, Simplified Chinese and Japanese.
    // HIGHSCORE comes before SCORE, as replacements run in this order.
    static readonly TranslatorMulti.Translate[] Words =
    {
        Word("HIGHSCORE", "HIGHSCORE", "最高分", "ハイスコア"),
        Word("SCORE", "SCORE", "得分", "スコア"),
        Word("Next Set", "Next Set", "下一局", "次のセット"),
        Word("SET", "SET", "局", "セット"),
        Word("Win", "Win", "胜利", "勝利"),
        Word("Lose", "Lose", "失败", "敗北"),
        Word("Season", "Season", "赛季", "シーズン"),
        Word("OLYMPIC TOURNAMENT", "OLYMPIC TOURNAMENT", "奥运会", "オリンピック"),
        Word("CHINA", "CHINA", "中国", "中国"),
        Word("THAILAND", "THAILAND", "泰国", "タイ"),
        Word("INDONESIA", "INDONESIA", "印度尼西亚", "インドネシア"),
        Word("ENGLAND", "ENGLAND", "英格兰", "イングランド"),
        Word("DENMARK", "DENMARK", "丹麦", "デンマーク"),
    };

    public static void Build()
    {
        Engine.NewScene();

        Make("AdsManager", null).AddComponent<AdsManager>();
        Make("AnalyticsManager", null).AddComponent<AnalyticsManager>();
        Make("LanguageManager", null).AddComponent<LanguageManager>();
        Make("FacebookManager", null).AddComponent<FacebookManager>();
        BuildTournamentData(Make("TournamentManager", null).AddComponent<TournamentManager>());

        // The canvas is made before the panels that BuildGameUI, BuildMenus and BuildSplash put
        // under it, and GameplayManager before BuildCourt and BuildGameUI fill its fields;
        // BuildSplash runs last, so the splash is the canvas's last child and Unity's UI draws it
        // over the menus.
        GameObject canvas = Ui("Canvas", null);
        GameplayManager gameplay = Make("GameplayManager", null).AddComponent<GameplayManager>();
        BuildCourt(gameplay);
        BuildGameUI(gameplay, canvas);
        GameUIManager gameUI = Make("GameUI", null).AddComponent<GameUIManager>();
        BuildMenus(gameUI, canvas);
        BuildSplash(canvas);
    }

    /// <summary>
    /// Opponent i of country c in season s gets level 2 + 4i + 3c + 15s, so the first Olympic
    /// opponent of season 0 is level 2, and Hendra of Indonesia (c 3, i 2) in season 1 is 2 + 8 + 9
    /// + 15 = 34; season 1 names gain " Jr.".
    /// </summary>
    static void BuildTournamentData(TournamentManager tournament)
    {
        // Levels rise with the opponent, the country and the season.
        tournament.TournamentSeasonInfos = Enumerable.Range(0, 2).Select(season => new TournamentManager.TournamentSeason
        {
            Country = Enumerable.Range(0, Countries.Length).Select(country => new TournamentManager.TournamentCountry
            {
                Opponent = OpponentNames[country].Select((name, i) => new TournamentManager.TournamentInfo
                {
                    OpponentName = season == 0 ? name : name + " Jr.",
                    OpponentLevel = 2 + 4 * i + 3 * country + 15 * season
                }).ToArray()
            }).ToArray()
        }).ToArray();
    }

    static void BuildCourt(GameplayManager gameplay)
    {
        gameplay.Stage = Make("Stage", null);
        // The stage starts on the Olympic background, named like StageBackgrounds[0] though Blank
        // makes it a separate Sprite object.
        gameplay.Stage.AddComponent<SpriteRenderer>().sprite = Blank("Stage-Olympic");
        gameplay.StageBackgrounds = Countries.Select(country => Blank("Stage-" + country)).ToArray();

        // Nine hit positions a side, three rows from the back to the net at y 0.
        GameObject court = Make("Court", null);
        // Slot i sits at column i % 3 and row i / 3: for P1, slot 0 is (-100, -300), slot 4 is (0,
        // -200) and slot 8 is (100, -100); P2's slot i is P1's mirrored through the court centre,
        // so its slot 0 is (100, 300), and the slot order matches MoveState, to which a hit slot
        // index is cast.
        gameplay.P1HitPosition = Enumerable.Range(0, 9).Select(i => Make("P1Hit" + i, court, -100 + 100 * (i % 3), -300 + 100 * (i / 3))).ToArray();
        gameplay.P2HitPosition = Enumerable.Range(0, 9).Select(i => Make("P2Hit" + i, court, 100 - 100 * (i % 3), 300 - 100 * (i / 3))).ToArray();

        // The three markers sit at the scene root at the origin and start hidden.
        gameplay.MoveMarker = Drawn("MoveMarker", null, 0, 0, "MoveMarker");
        gameplay.RedHitMarker = Drawn("RedHitMarker", null, 0, 0, "RedHitMarker");
        gameplay.WhiteHitMarker = Drawn("WhiteHitMarker", null, 0, 0, "WhiteHitMarker");
        gameplay.MoveMarker.SetActive(false);
        gameplay.RedHitMarker.SetActive(false);
        gameplay.WhiteHitMarker.SetActive(false);

        gameplay.AudioFx = gameplay.gameObject.AddComponent<AudioSource>();
        gameplay.HitSoundFx = new[] { Clip("Hit-1"), Clip("Hit-2") };
        gameplay.WinSoundFx = Clip("Win");

        GameObject shuttle = Engine.Prefab("Shuttleball");
        ShuttleballController controller = shuttle.AddComponent<ShuttleballController>();
        // The Ball starts on a sprite named like ShuttleSprites[0], Rise-Away, and the Shadow is
        // its sibling under the same prefab root.
        controller.Ball = Drawn("Ball", shuttle, 0, 0, "Shuttle-Rise-Away");
        controller.Shadow = Drawn("Shadow", shuttle, 0, 0, "Shuttle-Shadow");
        // ShuttleSprites keeps this order of roles, Rise-Away at 0 through Peak-Toward at 5, each
        // a fresh Sprite named "Shuttle-" plus the role.
        controller.ShuttleSprites = new[] { "Rise-Away", "Fall-Toward", "Rise-Toward", "Fall-Away", "Peak-Away", "Peak-Toward" }
            .Select(role => Blank("Shuttle-" + role)).ToArray();
        gameplay.ShuttleballPrefab = shuttle;

        // Two player prefabs and five opponent prefabs, Opponent1 to Opponent5, each built by
        // Character.
        gameplay.PlayerPrefabs = new[] { Character("Player1"), Character("Player2") };
        gameplay.OpponentPrefabs = Enumerable.Range(1, 5).Select(i => Character("Opponent" + i)).ToArray();

        for (int i = 0; i < 4; i++)
        {
            // Four spectators stand in a row above the court at x -300, -100, 100 and 300, y 450,
            // each given the four frames Spectator-0 to Spectator-3.
            GameObject spectator = Drawn("Spectator" + (i + 1), null, -300 + 200 * i, 450, "Spectator-0");
            SpectatorController crowd = spectator.AddComponent<SpectatorController>();
            crowd.spriteFrame = Sprites("Spectator", 4);
            crowd.MaxTimeFrame = 3.0f;
        }
    }

    // A player or opponent prefab: its child "Sprite" holds the SpriteRenderer and the frames.
    static GameObject Character(string name)
    {
        GameObject character = Engine.Prefab(name);
        // The starting sprite has the same name as the first idle move frame, the one
        // CharacterAnimator.Reset shows.
        GameObject body = Drawn("Sprite", character, 0, 0, name + "-Move-Idle-0");
        CharacterAnimator animator = body.AddComponent<CharacterAnimator>();
        // The sets are built from MoveState's names in declared order, so set k belongs to state
        // k, matching how CharacterAnimator indexes them with (int)CurrentState; each move, hit
        // and smash set has three frames, such as "Player1-Move-Idle-0" to "-2", and win and lose
        // have four.
        string[] states = System.Enum.GetNames(typeof(CharacterAnimator.MoveState));
        animator.MoveAimationSets = states.Select(state => Set(name + "-Move-" + state, 3)).ToArray();
        animator.HitAnimationSets = states.Select(state => Set(name + "-Hit-" + state, 3)).ToArray();
        animator.SmashAnimationSets = states.Select(state => Set(name + "-Smash-" + state, 3)).ToArray();
        animator.WinAnimationSet = Set(name + "-Win", 4);
        animator.LoseAnimationSet = Set(name + "-Lose", 4);
        return character;
    }

    static void BuildGameUI(GameplayManager gameplay, GameObject canvas)
    {
        // The chained assignment makes the local panel and GameplayManager.GameUIPanel the same
        // object.
        GameObject panel = gameplay.GameUIPanel = Ui("GameUIPanel", canvas);
        gameplay.ScoreLabel = Label("ScoreLabel", panel, 0, 400);
        // The stamina frame shares the score label's spot at (0, 400); the bar is its child at the
        // frame's origin, so hiding the frame hides the bar too.
        gameplay.OpponentStaminaFrame = Picture("OpponentStaminaFrame", panel, 0, 400, "StaminaFrame");
        gameplay.OpponentStaminaBar = Picture("OpponentStaminaBar", gameplay.OpponentStaminaFrame, 0, 0, "StaminaBar");
        gameplay.ResumeCDLabel = Label("ResumeCDLabel", panel, 0, 0);
        gameplay.PauseButton = Picture("PauseButton", panel, 200, 400, "PauseButton");

        gameplay.MatchStartPanel = Ui("MatchStartPanel", panel);
        gameplay.MatchTextLabel = MultiLabel("MatchTextLabel", gameplay.MatchStartPanel, 0, 100);
        // Translated takes its texts in the order English, Simplified Chinese, Japanese, the same
        // order as the Words entries.
        Translated("TapToStart", gameplay.MatchStartPanel, 0, -100, "TAP TO START", "点击开始", "タップしてスタート");

        gameplay.MatchWinPanel = Ui("MatchWinPanel", panel);
        gameplay.MatchWinLabel = MultiLabel("MatchWinLabel", gameplay.MatchWinPanel, 0, 100);
        gameplay.MatchWinScoreLabel = MultiLabel("MatchWinScoreLabel", gameplay.MatchWinPanel, 0, 0);
        gameplay.ShareButton = Picture("ShareButton", gameplay.MatchWinPanel, 0, -150, "ShareButton");
        Translated("ShareText", gameplay.ShareButton, 0, 0, "SHARE", "分享", "シェア");

        // GameUIPanel itself stays active while these start hidden; ShareButton also sits inside
        // MatchWinPanel, so it shows only when both are active.
        foreach (GameObject hidden in new[] { gameplay.ScoreLabel, gameplay.OpponentStaminaFrame, gameplay.ResumeCDLabel, gameplay.PauseButton,
                                              gameplay.MatchStartPanel, gameplay.MatchWinPanel, gameplay.ShareButton })
            hidden.SetActive(false);
    }

    static void BuildMenus(GameUIManager gameUI, GameObject canvas)
    {
        gameUI.BGMSource = gameUI.gameObject.AddComponent<AudioSource>();
        gameUI.BGMSource.clip = Clip("Music-Menu");

        gameUI.MenuPanel = Ui("MenuPanel", canvas);
        GameObject titleLogo = Picture("TitleLogo", gameUI.MenuPanel, 0, 250, "TitleLogo-0");
        // The logo gets a UIAnimator with six frames, TitleLogo-0 to TitleLogo-5, looping over
        // frames 2 to 5 at 0.1 s each, and it does not start by itself.
        gameUI.TitleLogo = titleLogo.AddComponent<UIAnimator>();
        gameUI.TitleLogo.AnimatedSprite = Sprites("TitleLogo", 6);
        gameUI.TitleLogo.AnimationSpeed = 0.1f;
        gameUI.TitleLogo.Loop = true;
        gameUI.TitleLogo.StartLoopFrame = 2;
        gameUI.TitleLogo.EndLoopFrame = 5;
        gameUI.TitleLogo.bAutoStart = false;
        // These two menu buttons get only an Image and a translated text child; unlike the country
        // buttons below, no Button component is added here.
        Translated("Text", Picture("ExhibitionButton", gameUI.MenuPanel, 0, 0, "Button"), 0, 0, "EXHIBITION", "表演赛", "エキシビション");
        Translated("Text", Picture("TournamentButton", gameUI.MenuPanel, 0, -120, "Button"), 0, 0, "TOURNAMENT", "锦标赛", "トーナメント");

        gameUI.TournamentPanel = Ui("TournamentPanel", canvas);
        gameUI.SeasonTitleText = MultiLabel("SeasonTitleText", gameUI.TournamentPanel, 0, 350);
        // Five rows, one per country without the Olympic entry, each in English, Simplified
        // Chinese and Japanese; button i stands at y 200 - 100i, from 200 for China down to -200
        // for Denmark.
        string[][] countryNames =
        {
            new[] { "CHINA", "中国", "中国" },
            new[] { "THAILAND", "泰国", "タイ" },
            new[] { "INDONESIA", "印度尼西亚", "インドネシア" },
            new[] { "ENGLAND", "英格兰", "イングランド" },
            new[] { "DENMARK", "丹麦", "デンマーク" },
        };
        gameUI.CountryButton = countryNames.Select((names, i) =>
        {
            GameObject button = Picture("CountryButton" + (i + 1), gameUI.TournamentPanel, 0, 200 - 100 * i, "CountryButton");
            button.AddComponent<Button>();
            // The row's array goes straight in as Translated's params argument.
            Translated("CountryText", button, 0, 0, names);
            return button;
        }).ToArray();

        gameUI.ChallengePanel = Ui("ChallengePanel", canvas);
        gameUI.ChallengeTitle = MultiLabel("ChallengeTitle", gameUI.ChallengePanel, 0, 350);
        gameUI.ChallengeSelected = Blank("ChallengeSelected");
        gameUI.ChallengeDeselected = Blank("ChallengeDeselected");
        // Four slots, the most opponents any country has; each holds a Name-Text label and a
        // Save-Image marker as children.
        gameUI.ChallengeSlots = Enumerable.Range(0, 4).Select(i =>
        {
            // Slots start on a sprite named ChallengeDeselected, a separate object from
            // gameUI.ChallengeDeselected though the name is the same.
            GameObject slot = Picture("ChallengeSlot" + (i + 1), gameUI.ChallengePanel, 0, 200 - 120 * i, "ChallengeDeselected");
            MultiLabel("Name-Text", slot, 0, 0);
            Picture("Save-Image", slot, 150, 0, "SaveMarker");
            return slot;
        }).ToArray();
        gameUI.ChallaengeCloseButton = Picture("ChallengeCloseButton", gameUI.ChallengePanel, 200, 350, "CloseButton");
        gameUI.ChallaengeHomeButton = Picture("ChallengeHomeButton", gameUI.ChallengePanel, -200, 350, "HomeButton");

        gameUI.LanguagePanel = Ui("LanguagePanel", canvas);
        Translated("LanguageTitle", gameUI.LanguagePanel, 0, 200, "LANGUAGE", "语言", "言語");
        // The language names are fixed text with no Translator, so they read the same in every
        // language.
        Label("EnglishText", gameUI.LanguagePanel, 0, 50).GetComponent<Text>().text = "English";
        Label("ChineseSText", gameUI.LanguagePanel, 0, -50).GetComponent<Text>().text = "简体中文";
        Label("JapaneseText", gameUI.LanguagePanel, 0, -150).GetComponent<Text>().text = "日本語";

        gameUI.CongratPanel = Ui("CongratPanel", canvas);
        // CongratCountryBG follows the order of Countries, and CongratBG starts on the Olympic
        // picture.
        gameUI.CongratCountryBG = Countries.Select(country => Blank("Congrat-" + country)).ToArray();
        gameUI.CongratBG = Picture("CongratBG", gameUI.CongratPanel, 0, 0, "Congrat-Olympic");
        Translated("CongratText", gameUI.CongratPanel, 0, 200, "CONGRATULATIONS", "恭喜", "おめでとう");

        gameUI.SaveInfoPanel = Ui("SaveInfoPanel", canvas);
        Translated("SaveInfoText", gameUI.SaveInfoPanel, 0, 0, "PROGRESS SAVED", "进度已保存", "進行状況を保存しました");

        // MenuPanel stays active while these panels start hidden.
        foreach (GameObject hidden in new[] { gameUI.TournamentPanel, gameUI.ChallengePanel, gameUI.LanguagePanel, gameUI.CongratPanel, gameUI.SaveInfoPanel })
            hidden.SetActive(false);
    }

    /// <summary>
    /// The splash has 24 logo frames, Logo-0 to Logo-23, and its own AudioSource beside the two
    /// effect clips.
    /// </summary>
    static void BuildSplash(GameObject canvas)
    {
        GameObject splash = Picture("SplashScreen", canvas, 0, 0, "SplashBackground");
        SplashScreenAnimator animator = splash.AddComponent<SplashScreenAnimator>();
        animator.SplashScreen = splash;
        animator.Logo = Picture("Logo", splash, 0, 0, "Logo-0");
        animator.LogoSprites = Sprites("Logo", 24);
        animator.EffectSnds = new[] { Clip("Logo-Appear"), Clip("Logo-Shine") };
        animator.Snd = splash.AddComponent<AudioSource>();
    }

    /// <summary>
    /// With ui set the object gets a RectTransform from the start, as UI objects need; x and y are
    /// set as localPosition after parenting, so they count from the parent, and z stays 0.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, bool ui = false)
    {
        GameObject made = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
            made.transform.parent = parent.transform;
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    static GameObject Ui(string name, GameObject parent, float x = 0, float y = 0)
    {
        return Make(name, parent, x, y, true);
    }

    /// <summary>
    /// Drawn objects render in the world through a SpriteRenderer, whereas Picture makes a UI
    /// object with an Image.
    /// </summary>
    static GameObject Drawn(string name, GameObject parent, float x, float y, string sprite)
    {
        GameObject drawn = Make(name, parent, x, y);
        drawn.AddComponent<SpriteRenderer>().sprite = Blank(sprite);
        return drawn;
    }

    static GameObject Picture(string name, GameObject parent, float x, float y, string sprite)
    {
        GameObject picture = Ui(name, parent, x, y);
        picture.AddComponent<Image>().sprite = Blank(sprite);
        return picture;
    }

    static GameObject Label(string name, GameObject parent, float x, float y)
    {
        GameObject label = Ui(name, parent, x, y);
        label.AddComponent<Text>();
        return label;
    }

    /// <summary>
    /// Every MultiLabel is given the one Words array, so all of them hold the same array object.
    /// </summary>
    static GameObject MultiLabel(string name, GameObject parent, float x, float y)
    {
        GameObject label = Label(name, parent, x, y);
        label.AddComponent<TranslatorMulti>().Words = Words;
        return label;
    }

    static GameObject Translated(string name, GameObject parent, float x, float y, params string[] languages)
    {
        GameObject label = Label(name, parent, x, y);
        label.AddComponent<Translator>().Language = languages;
        return label;
    }

    /// <summary>
    /// OriginalText is the text to replace and TranslateText its English, Simplified Chinese and
    /// Japanese forms, the English one equal to it here.
    /// </summary>
    static TranslatorMulti.Translate Word(string original, params string[] languages)
    {
        return new TranslatorMulti.Translate { OriginalText = original, TranslateText = languages };
    }

    static CharacterAnimator.AnimationSet Set(string role, int count)
    {
        return new CharacterAnimator.AnimationSet { AnimatedSprite = Sprites(role, count) };
    }

    /// <summary>
    /// Frames are named role plus an index from 0, so Sprites("Logo", 24) gives Logo-0 to Logo-23.
    /// </summary>
    static Sprite[] Sprites(string role, int count)
    {
        return Enumerable.Range(0, count).Select(i => Blank(role + "-" + i)).ToArray();
    }

    /// <summary>
    /// Each call makes a new Sprite that holds only its name, so sprites are told apart by name,
    /// which is what Show prints; two calls with one role give two different objects.
    /// </summary>
    static Sprite Blank(string role)
    {
        return new Sprite { name = role };
    }

    static AudioClip Clip(string role)
    {
        // Clips likewise carry only a name.
        return new AudioClip { name = role };
    }
}
