/*
 * Plays the splash logo as a flipbook, then fades the splash out and hands over to the menu.
 * Update advances one logo sprite every 0.05 seconds, pauses on frame 9 until a full second has
 * passed, and plays sounds on frames 1 and 23. After the last sprite, it lowers the alpha of this
 * image and the logo together. At zero it calls GameUIManager.StartMenuScreen, hides SplashScreen
 * and stops updating for good.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashScreenAnimator : MonoBehaviour {
    public GameObject SplashScreen;
    public Sprite[] LogoSprites;
    public GameObject Logo;
    public AudioClip[] EffectSnds;
    public AudioSource Snd;

    private float Timer;
    private int Frame;

    private bool bEndSplashscreen;
    private GameUIManager GameUIManager;

    private bool bStartFadeSplash;

	// Use this for initialization
	void Start ()
    {
        GameUIManager = GameObject.Find("GameUI").GetComponent<GameUIManager>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (bEndSplashscreen)
        {
            return;
        }

        UpdateLogoSprite();
	}

    void UpdateLogoSprite()
    {
        //Logo image coming up. each frame about 0.05 seconds
        //Have to wait for logo display about 1 second

        if (Frame < LogoSprites.Length-1)
        {
            Timer += Time.deltaTime;

            // At frame 9, Timer keeps growing past 0.05 without advancing until it exceeds 1,
            // which holds that sprite for about one second.
            if (Timer > 0.05f)
            {
                //wait for 1 s
                if (Frame == 9)
                {
                    if (Timer < 1.0f)
                    {
                        return;
                    }
                }

                Frame++;
                Logo.GetComponent<Image>().sprite = LogoSprites[Frame];
                Timer = 0.0f;

                if (Frame == 1)
                {
                    Snd.PlayOneShot(EffectSnds[0]);                         // Logo Appear Sound
                }
                else if (Frame == 23)
                {
                    Snd.PlayOneShot(EffectSnds[1]);                         // Logo Shine Sound
                }
            }
        }
        else
        {
            bStartFadeSplash = true;
        }

        if (bStartFadeSplash) // end animation
        {
            Color tmpColor = GetComponent<Image>().color;
            // The alpha drops by one per second of frame time, so fading from full opacity takes
            // about a second.
            tmpColor.a -= Time.deltaTime;

            if (tmpColor.a <= 0.0f)
            {
                tmpColor.a = 0.0f;
                bStartFadeSplash = false;
                bEndSplashscreen = true;
                GameUIManager.StartMenuScreen();
                SplashScreen.SetActive(false);
            }

            GetComponent<Image>().color = tmpColor;
            // The logo receives this image's whole color, not just its alpha, so both fade in
            // step.
            Logo.GetComponent<Image>().color = tmpColor;
        }
    }
}
