/*
 * Reports this object's id and the object itself through delegateMethod when the assigned player
 * enters its trigger, and can toss its rigidbody upward.
 */
using UnityEngine;

public class ObjectInfo : MonoBehaviour
{
    public int id;
    public int score;
    public GameObject player;

    public delegate void triggerCallback(int value, GameObject obj);
    public triggerCallback delegateMethod;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == player )
        {
            // delegateMethod must be assigned before the player arrives, or invoking the null
            // delegate throws.
            delegateMethod(id,gameObject);
        }
    }
    public void ThrowObj()
    {
        // Adds 20 upward to the current velocity instead of replacing it.
        GetComponent<Rigidbody>().velocity += new Vector3(0, 20, 0);
    }
}
