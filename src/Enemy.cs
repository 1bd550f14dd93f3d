/*
 * Serves as the base for all enemies here. It handles the fade-in after respawn, facing the
 * target, timed movement toward a point, and stopping the AI on despawn. Respawn starts the AI
 * coroutine by name and keeps its handle. Subclasses override AI, call base.AI() first to get the
 * fade-in, then run their own loop. FixedUpdate refreshes Target from the player every physics
 * step and flips GraphicRoot to face it. Subclass loops depend on Target becoming null when the
 * player is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using Chronos;
using Sirenix.OdinInspector;

public class Enemy : Entity {
    [Header("Debug")]
    public bool RespawnOnStart = false;

    [Header("Components")]
    public Animator Animator;
    public Rigidbody2D Rigidbody2D;
    public HitArea HitArea;
    public DamageArea TouchDamageArea;
    public FadeInEnemy FadeInEnemy;
    public Damage TouchDamage;
    public Pushback Pushback;
    public Transform Target;

    public Transform GraphicRoot;
    /// <summary>
    /// Handle of the running AI coroutine, kept so Despawn can stop it.
    /// </summary>
    Coroutine ai;
    /// <summary>
    /// Stun.Length saved before the fade-in overrides it.
    /// </summary>
    float stunLength;

    public bool IsVisible {
        get {
            // Visible means within half of CameraFollow.Height above or below the camera's y; x is
            // not checked. With the camera at y 10 and Height 12, an enemy counts as visible for 4
            // < y < 16.
            var cameraY = Game.Instance.GameCamera.transform.position.y;
            var margin = Game.Instance.CameraFollow.Height / 2f;
            return transform.position.y > cameraY - margin && transform.position.y < cameraY + margin;
        }
    }

    public override void OnCreation() {
        base.OnCreation();
        if(TouchDamageArea != null) {
            // Routes touch-area collisions to Pushback. OnDestroy removes the same handler.
            TouchDamageArea.Collision += Pushback.DoPushback;
        }
    }

    void OnDestroy() {
        if(TouchDamageArea != null) {
            TouchDamageArea.Collision -= Pushback.DoPushback;
        }
    }

    public override void Start() {
        base.Start();
        if(RespawnOnStart) {
            Respawn();
        }
    }

    public override void FixedUpdate() {
        base.FixedUpdate();
        // Target becomes null when there is no player, which the subclass loops check to idle or
        // stop.
        Target = Player.Instance != null ? Player.Instance.transform : null;
        FlipTowardsTarget();
    }

    public bool ShouldFlipTowardsTarget = true;
    public void FlipTowardsTarget() {
        if(Target == null || !ShouldFlipTowardsTarget) {
            return;
        }

        var dX = Target.position.x - transform.position.x;
        // Flips only when the facing disagrees with the side the target is on; dX of exactly 0
        // leaves the scale as it is.
        if(dX < 0 && GraphicRoot.localScale.x > 0 || dX > 0 && GraphicRoot.localScale.x < 0) {
            var s = GraphicRoot.localScale;
            s.x *= -1;
            GraphicRoot.localScale = s;
        }
    }

    public override void Respawn() {
        base.Respawn();
        // The returned handle is what Despawn passes to StopCoroutine.
        ai = StartCoroutine("AI");
    }

    public override void Despawn(bool reuseOfActive = false) {
        base.Despawn(reuseOfActive);
        if(TouchDamage != null) {
            TouchDamage.enabled = false;
        }
        if(ai != null) {
            StopCoroutine(ai);
            // The stun length is restored only when an AI coroutine had been started.
            Stun.Length = stunLength;
        }
    }

    /// <summary>
    /// Pushes toward position until within 1 unit or until timeout seconds of steps have passed;
    /// the default is 3.
    /// </summary>
    public virtual IEnumerator MoveTo(Vector3 position, float acceleration, float timeout = 3) {
        var timer = timeout;
        while(Vector3.Distance(position, transform.position) > 1 && timer > 0) {
            timer -= Timeline.fixedDeltaTime;
            // A stun is waited out in full. That wait does not reduce timer, which drops only once
            // per loop pass.
            if(Stun.IsStunned) {
                yield return Timeline.WaitForSeconds(Stun.TimeLeft);
            }
            yield return new WaitForFixedUpdate();
            // delta is recomputed after the wait, so the force aims from the current position.
            var delta = position - transform.position;

            Timeline.rigidbody2D.AddForce(delta.normalized * acceleration * Timeline.fixedDeltaTime, ForceMode2D.Force);
        }
        yield return null;
    }


    public virtual IEnumerator AI() {
        if(TouchDamageArea != null) {
            TouchDamageArea.gameObject.SetActive(false);
        }
        // The "Fade In" layer is applied to both the body and its HitArea for most of the fade.
        gameObject.layer = LayerMask.NameToLayer("Fade In");
        HitArea.gameObject.layer = LayerMask.NameToLayer("Fade In");
        // Stun length is borrowed for the fade and restored afterwards (by Despawn if the fade is
        // cut short), so later stuns keep their configured length.
        stunLength = Stun.Length;
        Stun.Length = FadeInEnemy.Length.Length;
        Stun.DoStun();
        // With a fade length of 2, the layers switch to "Enemies" at 1.5 seconds, and the stun
        // length and touch damage return at 2 seconds.
        yield return Timeline.WaitForSeconds(FadeInEnemy.Length.Length * .75f);
        gameObject.layer = LayerMask.NameToLayer("Enemies");
        HitArea.gameObject.layer = LayerMask.NameToLayer("Enemies");
        yield return Timeline.WaitForSeconds(FadeInEnemy.Length.Length * .25f);
        Stun.Length = stunLength;
        if(TouchDamageArea != null) {
            TouchDamageArea.gameObject.SetActive(true);
        }
        yield return null;
    }
}
