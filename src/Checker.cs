/*
 * Raises the three UnityEvents set in the Inspector when any 2D collider enters, stays in or
 * leaves this object's trigger; the other collider is not passed on.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Makes sure a BoxCollider2D exists to produce these trigger callbacks.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class Checker : MonoBehaviour
{
    public UnityEvent OnEnter;
    public UnityEvent OnStay;
    public UnityEvent OnExit;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        OnEnter.Invoke();
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        OnStay.Invoke();
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        OnExit.Invoke();
    }
}
