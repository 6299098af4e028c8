/*
 * Reads the game's input bindings each tick into public flags that other code polls, and fires
 * press and release callbacks on the IPlayerInputResponder given to SetListener. Polling runs from
 * Update, or from FixedUpdate when autoAssessInputMode is off or a coroutine has switched on
 * fallback mode. FixedUpdate then turns a latched jump press into a one-step flag and a countdown.
 * Block methods freeze input into a forced state until Unblock, and AllowCameraMod and AllowWatch
 * arm timed camera-look and idle-watch states that the Reset methods disarm.
 */
using UnityEngine;
using System;
using System.Collections;
[System.Serializable]
public class PlayerInputController : MonoBehaviour {
    [NonSerialized]
    public static PlayerInputController controller;
    [HideInInspector]
    public bool moveRight;
    [HideInInspector]
    public bool moveLeft;
    [HideInInspector]
    public bool moveUp;
    [HideInInspector]
    public bool moveDown;
    [HideInInspector]
    public bool cameraUp;
    [HideInInspector]
    public bool cameraDown;
    
    [HideInInspector]
    public bool watching;
    [HideInInspector]
    public float cameraModStart = Single.PositiveInfinity;
    [HideInInspector]
    public float watchStart = Single.PositiveInfinity;
    [HideInInspector]
    public bool jump;
    [HideInInspector]
    public bool jumpFixedOnce;
    [HideInInspector]
    public bool jumpButtonOnce;
    /// <summary>
    /// Re-armed only when jump is seen up, so holding jump latches a single press.
    /// </summary>
    private bool canJumpButtonOnce = true;
    
    [HideInInspector]
    public int shortJump;
    [NonSerialized]
    public bool carryingCrown;
    [HideInInspector]
    public bool positive;
    
    [HideInInspector]
    public bool neutral;
    [HideInInspector]
    public bool negative;
    [HideInInspector]
    public bool suitToggledOn;
    [HideInInspector]
    public bool suitPositive;
    [HideInInspector]
    public bool suitNegative;
    
    public bool autoAssessInputMode;
    public float idleBeforeReturnToMenu = 120f;
    
    private float shutDownTime;
    
    private TeslagradInput config;
    
    private bool blocked;
    private bool fallbackInputMode;
    private bool canBlink;
    /// <summary>
    /// True while the button was up on the previous poll; together with the current state it yields
    /// press and release edges.
    /// </summary>
    private bool wasNotPositive = true;
    private bool wasNotNegative = true;
    private bool wasNotSuitPositive = true;
    private bool wasNotSuitNegative = true;
    private bool canSuit;
    private bool cameraCanMod;
    private bool canWatch;
    private bool holdingBothLeftAndRight;
    private IPlayerInputResponder listener;
    
    

    public void Awake() {
        config = TeslagradInput.config;
        controller = this;
        shutDownTime = Time.time + idleBeforeReturnToMenu;
    }

    public void SetListener(IPlayerInputResponder l) {
        listener = l;
    }

    public void Update() {
        if (!fallbackInputMode && autoAssessInputMode) InputUpdate();
    }

    public void FixedUpdate() {
        if (fallbackInputMode || !autoAssessInputMode) InputUpdate();
        if (!blocked) {
            // InputUpdate may latch jumpButtonOnce on any rendered frame; copying and clearing it
            // here makes each press true for exactly one fixed step.
            jumpFixedOnce = jumpButtonOnce;
            jumpButtonOnce = false;
            shortJump = jumpFixedOnce ? 10 : shortJump == 0 ? 0 : (int) (shortJump - 1);
        }
    }
    
    public void AllowCameraMod() {
        cameraCanMod = true;
    }
    
    public void AllowWatch() {
        canWatch = true;
    }
    
    /// <summary>
    /// Sets blocked so InputUpdate stops reading keys and FixedUpdate stops advancing jump state,
    /// then clears every other flag so nothing held carries over; BlockMoveLeft and BlockNone work
    /// the same way.
    /// </summary>
    public void BlockMoveRight() {
        blocked = true;
        moveRight = true;
        shortJump = 0;
        moveLeft = moveUp = moveDown = jump = jumpFixedOnce = jumpButtonOnce = positive = neutral = negative = suitPositive = suitNegative = false;
    }
    
    public void BlockMoveLeft() {
        blocked = true;
        moveLeft = true;
        shortJump = 0;
        moveRight = moveUp = moveDown = jump = jumpFixedOnce = jumpButtonOnce = positive = neutral = negative = suitPositive = suitNegative = false;
    }
    
    public void BlockNone() {
        blocked = true;
        shortJump = 0;
        moveRight = moveLeft = moveUp = moveDown = jump = jumpFixedOnce = jumpButtonOnce = positive = neutral = negative = suitPositive = suitNegative = false;
    }
    
    public void Unblock() {
        blocked = false;
    }
    
    public void ResetCameraLook() {
        cameraCanMod = false;
        cameraModStart = Single.PositiveInfinity;
    }
    
    public void ResetWatch() {
        canWatch = false;
        watchStart = Single.PositiveInfinity;
    }
    
    public void CancelSuitTogggle() {
        listener.OnSuitCancel();
    }
    
    public void Start() {
        if (autoAssessInputMode) StartCoroutine(AssessNeedForFallbackMode());
    }

    /// <summary>
    /// After four seconds, samples twenty times at 0.1 second intervals, counting samples where the
    /// frame time exceeds two physics steps. More than ten slow samples switch on fallback mode,
    /// which nothing here switches off, and the check repeats after 40 seconds.
    /// </summary>
    public IEnumerator AssessNeedForFallbackMode() {
        yield return new WaitForSeconds(4f);
        while (true) {
            int fails = 0;
            int max = 20;
            int i = 0;
            while (i++ < max) {
                yield return new WaitForSeconds(0.1f);
                if (Time.fixedDeltaTime * 2 < Time.deltaTime) fails ++;
            }
            if (fails > 10) {
                if (Debug.isDebugBuild) OnScreenDebug.Log("Using fallback input mode", 10f);
                fallbackInputMode = true;
            }
            yield return new WaitForSeconds(40f);
        }
    }

    public void InputUpdate() {
        bool blink = false;
        bool blinkPressed = false;
        bool suit = false;
        if (!blocked) {
            // right holds the MoveLeft binding and left the MoveRight binding; they are mapped
            // back to moveLeft and moveRight below.
            bool left = TeslagradInput.GetKey(InputType.MoveRight);
            bool right = TeslagradInput.GetKey(InputType.MoveLeft);
            bool both = right ? left : false;
            // With both held, the direction not already active takes over on the poll where the
            // pair first appears, so the newer key wins. Example: walking right, then adding left,
            // sets moveLeft and clears moveRight.
            if (both) {
                if (!holdingBothLeftAndRight) {
                    if (right && !moveLeft) {
                        moveLeft = true;
                        moveRight = false;
                    }
                    else if (left && !moveRight) {
                        moveLeft = false;
                        moveRight = true;
                    }
                }
            } else {
                moveLeft = right;
                moveRight = left;
            }
            holdingBothLeftAndRight = both;
            // While carryingCrown is set these keys aren't re-read, so their flags keep their last
            // values.
            if (!carryingCrown) moveUp = TeslagradInput.GetKey(InputType.MoveUp);
            if (!carryingCrown) moveDown = TeslagradInput.GetKey(InputType.MoveDown);
            // Camera look needs exactly one of up or down held. An armed cameraCanMod sets the
            // start 0.4 seconds ahead and is consumed, so a later look needs AllowCameraMod again.
            // Example: up pressed at t=5 gives cameraUp from just after t=5.4.
            if (moveUp && !moveDown || !moveUp && moveDown) {
                if (cameraCanMod) {
                    cameraCanMod = false;
                    cameraModStart = Mathf.Min(Time.time + 0.4f, cameraModStart);
                }
            } else {
                cameraCanMod = false;
                cameraModStart = Single.PositiveInfinity;
            }
            if (cameraModStart < Time.time) {
                cameraUp = moveUp;
                cameraDown = moveDown;
            } else cameraUp = cameraDown = false;
            if (!carryingCrown) jump = TeslagradInput.GetKey(InputType.Jump);
            // jumpButtonOnce turns true on the first poll of a press and stays true until
            // FixedUpdate consumes it, even if jump is released first.
            if (!jump) canJumpButtonOnce = true;
            if (canJumpButtonOnce) {
                if (!jumpButtonOnce) jumpButtonOnce = jump;
                if (jumpButtonOnce) canJumpButtonOnce = false;
            }
            if (!carryingCrown) positive = TeslagradInput.GetKey(InputType.Positive);
            if (!carryingCrown) negative = TeslagradInput.GetKey(InputType.Negative);
            if (!carryingCrown) blink = TeslagradInput.GetKey(InputType.Blink);
            if (!blink) canBlink = true;
            if (canBlink) {
                if (blink) {
                    canBlink = false;
                    blinkPressed = true;
                    listener.OnBlinkButton();
                }
            }
            // Release edge: the button is up now but was down on the previous poll; otherwise a
            // newly down button fires the press event. The negative and suit buttons repeat this
            // pattern.
            bool onChargeButtonUp = !(positive || wasNotPositive);
            if (!positive) wasNotPositive = true;
            if (onChargeButtonUp) listener.OnChargeButtonUp(Charge.Positive);
            else if (wasNotPositive && positive) {
                wasNotPositive = false;
                listener.OnChargeButtonDown(Charge.Positive);
            }
            onChargeButtonUp = !(negative || wasNotNegative);
            if (!negative) wasNotNegative = true;
            if (onChargeButtonUp) listener.OnChargeButtonUp(Charge.Negative);
            else if (wasNotNegative && negative) {
                wasNotNegative = false;
                listener.OnChargeButtonDown(Charge.Negative);
            }
            
            if (!carryingCrown) suitPositive = TeslagradInput.GetKey(InputType.SuitPositive);
            if (!carryingCrown) suitNegative = TeslagradInput.GetKey(InputType.SuitNegative);
            onChargeButtonUp = !(suitPositive || wasNotSuitPositive);
            if (!suitPositive) wasNotSuitPositive = true;
            if (onChargeButtonUp) listener.OnSuitChargeButtonUp(Charge.Positive);
            else if (wasNotSuitPositive && suitPositive) {
                wasNotSuitPositive = false;
                listener.OnSuitChargeButtonDown(Charge.Positive);
            }
            onChargeButtonUp = !(suitNegative || wasNotSuitNegative);
            if (!suitNegative) wasNotSuitNegative = true;
            if (onChargeButtonUp) listener.OnSuitChargeButtonUp(Charge.Negative);
            else if (wasNotSuitNegative && suitNegative) {
                wasNotSuitNegative = false;
                listener.OnSuitChargeButtonDown(Charge.Negative);
            }
            
            if (!carryingCrown) suit = TeslagradInput.GetKey(InputType.Suit);
            if (!suit) canSuit = true;
            if (canSuit) {
                if (suit) {
                    canSuit = false;
                    listener.OnSuitButton();
                }
            }
            
        }
        // True when every listed input is off in this poll; it drives both the watch timer and the
        // demo idle timeout.
        bool neutralRes = !(moveLeft || moveRight || moveUp || moveDown || jump || wasNotPositive && positive || wasNotNegative && negative || canSuit && suit || blinkPressed);
        // Neutral input for over 0.4 seconds while canWatch is set turns watching on, and any
        // input resets the start; canWatch stays set until ResetWatch.
        if (neutralRes && canWatch) watchStart = Mathf.Min(Time.time + 0.4f, watchStart);
        else watchStart = Single.PositiveInfinity;
        if (watchStart < Time.time) watching = neutralRes;
        else watching = false;
        
        // In the expo demo build, staying idle past shutDownTime clears Scene.allScenes and loads
        // the menu cutscene scene; any input pushes the deadline idleBeforeReturnToMenu seconds
        // ahead.
        if (BuildConfig.contentMode == ContentMode.DemoForExpo) {
            if (neutralRes) {
                if (Time.time > shutDownTime) {
                    Scene.allScenes.Clear();
                    if (Time.time > shutDownTime) Application.LoadLevel("100 Menu Cutscene");
                }
            } else shutDownTime = Time.time + idleBeforeReturnToMenu;
        }
	}
}
