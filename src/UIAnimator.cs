using UnityEngine;

public class UIAnimator : MonoBehaviour {
    public Sprite[] AnimatedSprite;
    public float AnimationSpeed;
    public bool Loop;
    private bool bFinishAnimation;

    private int Frame;
    private float frameTime;

    /// <summary>
    /// -1 in either field loops the whole sprite list.
    /// </summary>
    public int StartLoopFrame = - 1;
    public int EndLoopFrame = - 1;
    public bool bAutoStart = true;

    private bool bFirstRun = true;

    void Start ()
    {
	
	}
	
	void Update ()
    {
        if(bAutoStart)
            UpdateAnimFrame();
	}

    void UpdateAnimFrame()
    {
        if (!bFirstRun && !Loop)                                                                // If Not First Time and No Loop
            return;

        frameTime += Time.deltaTime;                                                            // Time counter
        // AnimationSpeed is seconds per frame: 0.1 gives 10 frames a second.
        if (frameTime > AnimationSpeed)                                                         // If Gone Beyond of 1 second
        {
            Frame++;                                                                            // Next Animation Fame
            // The first run plays every frame once, ignoring the loop range.
            if (StartLoopFrame == -1 || EndLoopFrame == -1 || bFirstRun)                        // If Not First Time and No Loop || First Time Run
            {
                if(Frame >= AnimatedSprite.Length )                                             // Frame At max Sprite
                {
                    if (bFirstRun)                                                              // Now Is First Time Running, Then Set FirstTime = False;
                    {
                        bFirstRun = false;
                        // Returns before the sprite update, so the image stays on the last frame.
                        // Without Loop nothing advances afterward.
                        return;                                                                 // End Function Back to Default Sprite
                    }
                    else
                        Frame = 0;                                                              // Loop From ZERO
                }
            }
            else                                                                                // have Start Point & End Point
            {
                // EndLoopFrame itself is never shown: Start 2 and End 5 loop frames 2, 3, 4.
                if (Frame >= EndLoopFrame)                                                      // if End Frame = MaxFrame, Back to Start Frame
                    Frame = StartLoopFrame;                                                     // Loop From Start Frame
            }
            frameTime = 0.0f;                                                                   // Reset Time
        }
        GetComponent<UnityEngine.UI.Image>().sprite = AnimatedSprite[Frame];                    // Set Position To Target Sprite
    }


}
