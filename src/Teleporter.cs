/*
 * Replaces the jump with a teleport. Gravity and motion stop while the jump animation plays, then
 * the character moves straight up by maxJumpHeight during midair, and calcJumpSpecs restores
 * gravity when that animation finishes. Each handler unsubscribes itself, so it fires once per
 * jump.
 */
using UnityEngine;

public class Teleporter : Character {
    public Collider2D myCol;
    protected override void makeJump()
    {
        gravity = 0;
        velocity = Vector3.zero;
        jumpInputBuffer = 0;

        anim.Play("jump");
        anim.finishedAnim += onFinishedJumpAnim;
    }

    void onFinishedJumpAnim()
    {
        anim.finishedAnim -= onFinishedJumpAnim;
        anim.Play("midair");

        anim.finishedAnim += onFinishedAppearAnim;


        velocity.y = 0;
        grounded = false;
        transform.SetParent(null);
        
        jumpInputBuffer = 0;


        transform.position += Vector3.up * maxJumpHeight;
    }

    void onFinishedAppearAnim()
    {
        anim.finishedAnim -= onFinishedAppearAnim;
        calcJumpSpecs();
    }
}
