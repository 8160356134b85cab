using UnityEngine;

/// <summary>
/// Sits on the child of a player or opponent that holds the SpriteRenderer. GameplayManager drives
/// the move and hit frames with the shuttle's alpha; the win and lose sets loop by time while
/// their flag is set.
/// </summary>
public class CharacterAnimator : MonoBehaviour {
    // The first nine values stay in the hit slot order 0 to 8: GameplayManager casts a slot
    // index straight to MoveState.
    public enum MoveState
    {
        RightBack,
        Back,
        LeftBack,
        Right,
        Idle,
        Left,
        FrontRight,
        Front,
        FrontLeft
    }

    [System.Serializable]
    public class AnimationSet
    {
        public Sprite[] AnimatedSprite;
    }

    public AnimationSet[] MoveAimationSets;                                                     // One set per MoveState
    public AnimationSet[] HitAnimationSets;                                                     // One set per MoveState
    public AnimationSet[] SmashAnimationSets;                                                   // One set per MoveState
    public AnimationSet WinAnimationSet;
    public AnimationSet LoseAnimationSet;
    public float AnimationSpeed = 0.1f;                                                         // Seconds per win or lose frame

    public bool bPlayWinAnim;
    public bool bPlayLoseAnim;

    private MoveState CurrentState = MoveState.Idle;
    private bool bMoveToHit;
    private bool bSmash;

    private AnimationSet LoopSet;
    private int Frame;
    private float frameTime;

	void Update ()
    {
        if (bPlayWinAnim)
            UpdateLoopFrame(WinAnimationSet);
        else if (bPlayLoseAnim)
            UpdateLoopFrame(LoseAnimationSet);
	}

    // Loops the win or lose set by time, from its first frame
    void UpdateLoopFrame(AnimationSet set)
    {
        if (LoopSet != set)
        {
            LoopSet = set;
            Frame = 0;
            frameTime = 0.0f;
        }

        frameTime += Time.deltaTime;                                                            // Time counter
        // AnimationSpeed is seconds per frame, as in UIAnimator.
        if (frameTime > AnimationSpeed)
        {
            Frame = (Frame + 1) % set.AnimatedSprite.Length;                                    // Loop From ZERO
            frameTime = 0.0f;
        }
        SetSprite(set, Frame);
    }

    /// <summary>
    /// toHit true is the move out to that hit slot; false is the way back to the centre from it.
    /// </summary>
    public void SetMoveState(MoveState state, bool toHit)
    {
        CurrentState = state;
        bMoveToHit = toHit;
        LoopSet = null;

        // A smash is set up before the move out to its hit, and is used up by that hit.
        if (!toHit)
            bSmash = false;
    }

    // The coming hit swings with the smash set
    public void SetSmashCondition()
    {
        bSmash = true;
    }

    /// <summary>
    /// Alpha is the move's progress from 0 to 1, copied from the shuttle's flight. Toward a hit the
    /// move frames play until 0.8, then the hit or smash frames fill the tap window so the swing
    /// meets the shuttle at 1. Going back, the move frames play backwards to the centre.
    /// </summary>
    public void UpdateAnimation(float alpha)
    {
        AnimationSet move = MoveAimationSets[(int)CurrentState];

        if (!bMoveToHit)
        {
            SetSprite(move, move.AnimatedSprite.Length - 1 - FrameAt(move, alpha));
        }
        else if (alpha < 0.8f)
        {
            SetSprite(move, FrameAt(move, alpha / 0.8f));
        }
        else
        {
            AnimationSet hit = bSmash ? SmashAnimationSets[(int)CurrentState] : HitAnimationSets[(int)CurrentState];
            SetSprite(hit, FrameAt(hit, (alpha - 0.8f) / 0.2f));
        }
    }

    // Clears the flags and the smash, and stands idle on the first idle frame
    public void Reset()
    {
        bPlayWinAnim = false;
        bPlayLoseAnim = false;
        bSmash = false;
        bMoveToHit = false;
        CurrentState = MoveState.Idle;
        LoopSet = null;
        SetSprite(MoveAimationSets[(int)MoveState.Idle], 0);
    }

    // T from 0 to 1 spread over the set's frames; the last frame shows from its share on to 1
    int FrameAt(AnimationSet set, float T)
    {
        return (int)Mathf.Min(set.AnimatedSprite.Length - 1, T * set.AnimatedSprite.Length);
    }

    void SetSprite(AnimationSet set, int frame)
    {
        GetComponent<SpriteRenderer>().sprite = set.AnimatedSprite[frame];
    }
}
