/*
 * Drives this body's x position from the z rotation of target. Whole turns are counted so the
 * offset keeps growing across the 0/360 wrap instead of jumping back, and the count is cleared on
 * scene exit.
 */
using UnityEngine;

[System.Serializable]
public class AlternatingCurrent2 : SceneBehaviour {
    public Transform target;

    private Rigidbody localBody;
    private Transform localTransform;

    private float localXOffset;

    private int revolutionCarry = 0;
    private int revolutions = 0;
    private float printTime = 0;

    public void Awake() {
        localBody = rigidbody;
        localTransform = transform;
        localXOffset = localTransform.position.x;
    }

    public void Update() {
        float angle = target.eulerAngles.z;

        // revolutionCarry remembers which edge band the angle was last in. Going from at least 270
        // to below 90 adds a turn, the reverse takes one away, and the middle band clears the
        // carry.
        if(angle < 90f) {
            if(revolutionCarry == 1) revolutions ++;
            revolutionCarry = -1;
        } else if(angle >= 270f) {
            if(revolutionCarry == -1) revolutions --;
            revolutionCarry = 1;
        } else {
            revolutionCarry = 0;
        }

        // The clamp keeps x between localXOffset - 30 and localXOffset + 30. For example, 14 turns
        // plus an angle near 360 gives (1 + 14) * 2 = 30.
        revolutions = (int) Mathf.Clamp(revolutions, -15, 14);

        Vector3 position = localTransform.position;

        localBody.MovePosition(new Vector3(
            localXOffset + (angle / 360f + revolutions) * 2,
            position.y,
            position.z
        ));
    }

    public override void OnSceneExit() {
        revolutions = 0;
    }
}
