using UnityEngine;

public class SpectatorController : MonoBehaviour {
    public Sprite[] spriteFrame;																// Sprite frame for spectator'pose
    public float MaxTimeFrame;
    private float MaxNewTimeFrame;

    private float timeFrame;                                                                    // Time count To changes pose every 1 second

    private int WinFrame = 0;
    private bool bWinCondition = false;

	// Use this for initialization
	void Start ()
    {
        MaxNewTimeFrame = MaxTimeFrame;
        NewPose();        
    }

    // Update is called once per frame
    void Update ()
    {
        UpdateFrame();       
    }

    // Update Pose
    void UpdateFrame()
    {
        timeFrame += Time.deltaTime;                                                            // Time count           
        // Each spectator keeps its own timer and random interval, so the crowd does not change
        // pose together.
        if (timeFrame > MaxNewTimeFrame)                                                        // If more than 1 second
        {
            if (bWinCondition)                                                                  // If In win condition
                WinPose();                                                                      // Cheer
            else                                                                                // Not win condition
                NewPose();                                                                      // Pose randomly
        }
    }

    // randomly pose all spectator 
    void NewPose()
    {
        bool bFlipX = true;                                                                     // Random Flip

        // About half the poses are mirrored.
        if (Random.Range(0.0f, 1.0f) > 0.5f) {
            bFlipX = false;
        }


        GetComponent<SpriteRenderer>().flipX = bFlipX;
        int RandSprite = Random.Range(0, spriteFrame.Length);                           // 1 random sprite
        GetComponent<SpriteRenderer>().sprite = spriteFrame[RandSprite];
        timeFrame = 0.0f;
        // The next pose comes after MaxTimeFrame plus up to 2 seconds; a MaxTimeFrame of 3 gives 3
        // to 5 s.
        MaxNewTimeFrame = MaxTimeFrame + Random.Range(0.0f, 2.0f);                              // Pose interval random 3-5 seconds
    }

    // Spectator Pose When Winning Game
    void WinPose()
    {
        // Cheering steps through every frame in order and wraps to 0.
        if (WinFrame < (spriteFrame.Length - 1))
            WinFrame++;
        else
            WinFrame = 0;
        GetComponent<SpriteRenderer>().sprite = spriteFrame[WinFrame];
        // Each cheer frame lasts 0.1 s. After SetWinPose(false), the next tick goes back to random
        // poses with a new interval.
        MaxNewTimeFrame = 0.1f;
        timeFrame = 0.0f;
    }

    public void SetWinPose(bool bWin)                                                           // GameUI send winning game signal to change spectator behavior
    {
        bWinCondition = bWin;
    }
}
