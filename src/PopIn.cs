/*
 * Plays a spawn animation for a pooled object. Respawn disables its colliders and starts a
 * coroutine that scales it from zero to one along Curve over 0.25 seconds of game-clock time. The
 * coroutine then waits another 0.25 seconds and enables the colliders. Despawn stops the
 * coroutine, so an unfinished pop never re-enables colliders, and leaves the object at zero scale.
 */
using UnityEngine;
using Chronos;
using System.Collections;

public class PopIn : MonoBehaviour, IRecyclable {

    public AnimationCurve Curve;

    public Collider2D[] Colliders;

    public void Despawn () {

        StopAllCoroutines ();

        foreach (Collider2D c in Colliders) {
            c.enabled = false;
        }

        transform.localScale = Vector3.zero;
    }

    public void Respawn () {

        foreach (Collider2D c in Colliders) {
            c.enabled = false;
        }

        StartCoroutine(Pop());

    }

    IEnumerator Pop () {

        transform.localScale = Vector3.zero;

        float transitionTime = 0.25f;

        float startTime = Game.Instance.GameClock.time;

        while (Game.Instance.GameClock.time < startTime + transitionTime) {
            var fraction = (Game.Instance.GameClock.time - startTime) / transitionTime;
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Curve.Evaluate(fraction));
            yield return null;
        }

        float waitTime = Game.Instance.GameClock.time;

        while (Game.Instance.GameClock.time - waitTime < 0.25f) {
            yield return null;
        }

        foreach (Collider2D c in Colliders) {
            c.enabled = true;
        }

        transform.localScale = Vector3.one;
    }

}
