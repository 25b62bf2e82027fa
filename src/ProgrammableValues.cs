/*
 * Holds the targets a program writes (scale, position, rotation, force, trigger) plus the values
 * captured on Awake, which callers use to restore the object. Awake tags the object Programmable
 * and subscribes a callback to ScreenManager.PostExecution. SetPostExecutionDelegate swaps that
 * callback for the owner's handler, and OnDestroy unsubscribes whichever handler is current.
 */
using UnityEngine;

public class ProgrammableValues : MonoBehaviour
{
    public Vector3 TargetScale { get; set; }
    public Vector3 TargetPosition { get; set; }
    public Vector3 TargetRotation { get; set; }
    public Vector3 TargetForce { get; set; }

    public bool TargetTrigger { get; set; }

    public Vector3 InitialPosition { get; private set; }
    public Vector3 InitialRotation { get; private set; }
    public Vector3 InitialScale { get; private set; }
    public bool InitiallyATrigger { get; private set; }

    public bool HitByRaycast { get; set; }
    public bool UseGravity { get; set; }

    void Awake()
    {
        gameObject.tag = "Programmable";

        TargetScale = transform.localScale;
        TargetPosition = transform.position;
        TargetRotation = transform.eulerAngles;
        TargetForce = Vector3.zero;
        TargetTrigger = collider.isTrigger;
        InitialPosition = transform.position;
        InitialRotation = transform.eulerAngles;
        InitialScale = transform.localScale;
        InitiallyATrigger = collider.isTrigger;
        HitByRaycast = false;
        UseGravity = true;

        PostExecutionDelegate = PostExecution;
        ScreenManager.Instance.PostExecution += PostExecutionDelegate;
    }

    void OnDestroy()
    {
        if (PostExecutionDelegate != null)
        {
            ScreenManager.Instance.PostExecution -= PostExecutionDelegate;
        }
    }

    System.Action PostExecutionDelegate;
    /// <summary>
    /// Unsubscribes the previous delegate before adding the new one, so repeated calls with the
    /// same handler still leave a single subscription.
    /// </summary>
    public void SetPostExecutionDelegate(System.Action del)
    {
        ScreenManager.Instance.PostExecution -= PostExecutionDelegate;
        ScreenManager.Instance.PostExecution += del;
        PostExecutionDelegate = del;
    }

    void PostExecution()
    {
    }
}
