/*
 * Fakes the height of a shuttlecock in a top-down view by scaling a ball sprite, lifting it along
 * local y and shrinking its shadow as it rises. Callers set a serve style and then pass a
 * normalized progress T to SetShuttleball each frame. The matching style method computes the three
 * working values and picks a sprite, and SetShuttleball applies them to the transforms. Setting
 * bResetToGround makes Update run ResetPosition instead, which drops the ball from high-serve
 * height.
 */
using UnityEngine;

public class ShuttleballController : MonoBehaviour {
    public GameObject Ball;
    public GameObject Shadow;
    public Sprite[] ShuttleSprites;

    public enum ServeStyle
    {
        Normal = 0,
        Low,
        High,
        Smash
    }
    private ServeStyle CurrentStyle;

    /// <summary>
    /// These working values are written by the serve methods and applied by SetShuttleball or
    /// ResetPosition; a style that skips a range of T leaves the last values in place.
    /// </summary>
    private float BallScale;
    private float ShadowScale;
    private float BallDistnce;

    /// <summary>
    /// Ground-level limits shared by all styles: the ball starts and ends at scale 5, while the
    /// shadow runs from 10 down to its style's minimum at the peak.
    /// </summary>
    private float BallMaxScale = 15.0f, BallMinScale = 5.0f;
    private float ShadowMaxScale = 10.0f, ShadowMinScale = 5.0f;
    private float BallMaxDistance = 25.0f;

    private float HighBallMaxScale = 18.0f;
    private float HighShadowMinScale = 2.0f;
    private float HighBallMaxDistance = 30.0f;

    private float LowBallMaxScale = 13.0f;
    private float LowShadowMinScale = 8.0f;
    private float LowBallMaxDistance = 20.0f;

    private float SmashBallMaxScale = 15.0f;
    private float SmashShadowMinScale = 5.0f;
    private float SmashBallMaxDistance = 25.0f;

    /// <summary>
    /// Stored on every SetShuttleball call so that ResetPosition can pick the falling sprite for
    /// the same direction.
    /// </summary>
    private bool bTowardPlayer = false;
    private float Speed = 50.0f;

    /// <summary>
    /// resetTime holds the drop's progress from 0 to 1; at a resetSpeed of 2 it reaches 1 after
    /// about half a second.
    /// </summary>
    private float resetTime = 0.0f;
    private float resetSpeed = 2.0f;
    public bool bResetToGround = false;
    void Start () {
       
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (bResetToGround)
        {
            ResetPosition();
            return;
        }
	}

    public void SetServeStyle(ServeStyle style)
    {
        CurrentStyle = style;
    }

    public ServeStyle GetServeStyle()
    {
        return CurrentStyle;                // Return Current Serve Type
    }

    public void SetShuttleball(float T, bool TowardPlayer)      // Set Current Shuttleball sprite, shadow
    {
        // The style method only computes the values and sets the sprite; the shared lines below
        // write those values to the transforms.
        if (CurrentStyle == ServeStyle.Normal)
            SetServeNormal(T, TowardPlayer);
        else if (CurrentStyle == ServeStyle.Low)
            SetServeLow(T, TowardPlayer);
        else if (CurrentStyle == ServeStyle.High)
            SetServeHigh(T, TowardPlayer);
        else if (CurrentStyle == ServeStyle.Smash)
            SetServeSmash(T, TowardPlayer);

        Ball.transform.localScale = new Vector3(BallScale, BallScale, 1);                       // Set Ball Scale
        Ball.transform.localPosition = new Vector3(0, BallDistnce, 0);                          // Set Ball Height 
        Shadow.transform.localScale = new Vector3(ShadowScale, ShadowScale, 1);                 // Set Shadow Scale

        // The sorting order is chosen from the sign of the root's world y, so it flips when the
        // shuttle crosses y = 0.
        if (transform.position.y > 0)                                                           // Ball Close Above The NetPole
            Ball.GetComponent<SpriteRenderer>().sortingOrder = 3;
        else
            Ball.GetComponent<SpriteRenderer>().sortingOrder = 5;                               // Ball Behind The NetPole
        // Once T reaches 1, the ball gets the lowest order of the three, overriding the choice
        // above.
        if (T >= 1.0f)                                                                          // If Serce Ball is already Touch The Racket
            Ball.GetComponent<SpriteRenderer>().sortingOrder = 1;                               // Reset To Ground
    }

    public void SetShuttleMovement(float T, Vector3 PrevPosition, Vector3 MovePosition)         // Set Shuttleball Movement On T
    {
        transform.position = Vector3.Lerp(PrevPosition, MovePosition, T);                       // Move Ball To MovePosition
    }

    // Setup Normal Serve
    void SetServeNormal(float T, bool TowardPlayer)
    {
        bTowardPlayer = TowardPlayer;
        // Rising phase: T * 2.5 reaches 1 at T = 0.4, and because Lerp clamps, the peak holds from
        // 0.4 to 0.5. For example, T = 0.2 gives a scale of 10, a shadow of 7.5 and a height of
        // 12.5.
        if (T < 0.5f)
        {
            BallScale = Mathf.Lerp(BallMinScale, BallMaxScale, T * 0.25f * 10.0f);
            ShadowScale = Mathf.Lerp(ShadowMaxScale, ShadowMinScale, T * 0.25f * 10.0f);
            BallDistnce = Mathf.Lerp(0.0f, BallMaxDistance, T * 0.25f * 10.0f);
            if (TowardPlayer)
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[2];
            else
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[0];
        }
        else if (T >= 0.6f)
        {
            // Falling phase: (T - 0.6) * 2.5 runs from 0 at T = 0.6 to 1 at T = 1.0, reversing the
            // rise; T = 0.8 gives a scale of 10 and a height of 12.5.
            BallScale = Mathf.Lerp(BallMaxScale, BallMinScale, (T - 0.6f) * 0.25f * 10.0f);
            ShadowScale = Mathf.Lerp(ShadowMinScale, ShadowMaxScale, (T - 0.6f) * 0.25f * 10.0f);
            BallDistnce = Mathf.Lerp(BallMaxDistance, 0.0f, (T - 0.6f) * 0.25f * 10.0f);
            if (TowardPlayer)
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[1];
            else
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[3];
        }
        else
        {
            // Between 0.5 and 0.6 only the sprite changes; the scale, shadow and height keep the
            // values from the last rising frame.
            if(TowardPlayer)
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[5];
            else
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[4];
        }
    }

    // Setup Low Poser Serce
    void SetServeLow(float T, bool TowardPlayer)
    {
        bTowardPlayer = TowardPlayer;
        if (T < 0.5f)
        {
            // Same timing as the normal serve but with a lower peak: scale 13, shadow only down to
            // 8, and height 20.
            BallScale = Mathf.Lerp(BallMinScale, LowBallMaxScale, T * 0.25f * 10.0f);
            ShadowScale = Mathf.Lerp(ShadowMaxScale, LowShadowMinScale, T * 0.25f * 10.0f);
            BallDistnce = Mathf.Lerp(0.0f, LowBallMaxDistance, T * 0.25f * 10.0f);
            if (TowardPlayer)
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[2];
            else
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[0];
        }
        else if (T >= 0.6f)
        {
            // Written differently, but equal to (T - 0.6) * 2.5, so the fall also ends at T = 1.0.
            float newT = ((T - 0.6f) * 100.0f) / 40.0f;
            BallScale = Mathf.Lerp(LowBallMaxScale, BallMinScale, newT);
            ShadowScale = Mathf.Lerp(LowShadowMinScale, ShadowMaxScale, newT);
            BallDistnce = Mathf.Lerp(LowBallMaxDistance, 0.0f, newT);
            if (TowardPlayer)
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[1];
            else
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[3];
        }
        else
        {
            if (TowardPlayer)
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[5];
            else
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[4];
        }
    }

    // Setup High Poser Serce
    void SetServeHigh(float T, bool TowardPlayer)
    {
        bTowardPlayer = TowardPlayer;
        // The high serve only rises, across the whole 0 to 1 range; at T = 0.5 the scale is 11.5,
        // the shadow 6 and the height 15. The drop is played later by ResetPosition, which starts
        // from these same peak constants.
        BallScale = Mathf.Lerp(BallMinScale, HighBallMaxScale, T);
        ShadowScale = Mathf.Lerp(ShadowMaxScale, HighShadowMinScale, T);
        BallDistnce = Mathf.Lerp(0.0f, HighBallMaxDistance, T);
        if (TowardPlayer)
            Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[2];
        else
            Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[0];
    }

    // Setup Smash Serce
    void SetServeSmash(float T, bool TowardPlayer)
    {
        bTowardPlayer = TowardPlayer;
        // Until T = 0.4 the smash holds its peak values, then falls over the remaining 0.6. newT =
        // (T - 0.4) / 0.6, so T = 0.7 gives newT = 0.5, a scale of 10 and a height of 12.5.
        if (T >= 0.4)
        {
            float newT = ((T - 0.4f) * 100.0f) / 60.0f;
            BallScale = Mathf.Lerp(SmashBallMaxScale, BallMinScale, newT);
            ShadowScale = Mathf.Lerp(SmashShadowMinScale, ShadowMaxScale, newT);
            BallDistnce = Mathf.Lerp(SmashBallMaxDistance, 0.0f, newT);
        }
        else
        {
            BallScale = SmashBallMaxScale;
            ShadowScale = SmashShadowMinScale;
            BallDistnce = SmashBallMaxDistance;
        }

        // The falling sprite appears only after T passes 0.7, later than the point where the scale
        // starts shrinking at 0.4.
        if (T > 0.7)
        {
            if(TowardPlayer)
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[1];
            else
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[3];
        }
        else
        {
            if(TowardPlayer)
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[5];
            else
                Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[4];
        }
    }

    // Reset To Ground Position
    void ResetPosition()
    {
        resetTime += Time.deltaTime * resetSpeed;                               // Ball Is Resetting To The Ground
        // Clamping to 1 and clearing the flag makes this the final frame, which still draws the
        // ground pose below.
        if (resetTime > 1.0f)
        {
            resetTime = 1.0f;
            bResetToGround = false;
        }

        // The drop always starts from the high-serve peak, whatever style was used last.
        BallScale = Mathf.Lerp(HighBallMaxScale, BallMinScale, resetTime);
        ShadowScale = Mathf.Lerp(HighShadowMinScale, ShadowMaxScale, resetTime);
        BallDistnce = Mathf.Lerp(HighBallMaxDistance, 0.0f, resetTime);
        Ball.transform.localScale = new Vector3(BallScale, BallScale, 1);                                       // Set Ball Scale
        Ball.transform.localPosition = new Vector3(0, BallDistnce, 0);                                          // Set Ball Height   
        Shadow.transform.localScale = new Vector3(ShadowScale, ShadowScale, 1);                                 // Set Shadow Scale
        if (bTowardPlayer)
            Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[1];
        else
            Ball.GetComponent<SpriteRenderer>().sprite = ShuttleSprites[3];
        // resetTime is zeroed only on the final frame, after the ground pose has been drawn at
        // resetTime = 1.
        if (!bResetToGround)
            resetTime = 0.0f;                                                   // Next Reset Starts From The Top
    }
}
