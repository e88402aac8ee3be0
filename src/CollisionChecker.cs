/*
 * Forwards Unity's 2D trigger callbacks to events assigned in the Inspector, discarding the other
 * collider, so listeners learn only that contact began, continued or ended.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionChecker : MonoBehaviour {
    public UnityEvent OnTriggerEnter;
    public UnityEvent OnTriggerStay;
    public UnityEvent OnTriggerExit;

    void OnTriggerEnter2D(Collider2D other) {
        OnTriggerEnter.Invoke();
    }
    void OnTriggerStay2D(Collider2D other) {
        OnTriggerStay.Invoke();
    }
    void OnTriggerExit2D(Collider2D other) {
        OnTriggerExit.Invoke();
    }
}
