/*
 * Counts a timer down every frame. Once the timer drops below zero, it destroys this object, first
 * spawning ObjectToDestroy in its place when one is set, or otherwise destroying every child as
 * well.
 */
using UnityEngine;

public class TPSA_AutoDestroy : MonoBehaviour
{
    public float time;
    public Transform ObjectToDestroy;

    private bool detachChildren;
    private bool destroyChildren = true;

    void Update()
    {
        // For example, time 2 at 60 frames per second loses about 0.0167 each frame and drops
        // below zero after about 120 frames.
        time -= Time.deltaTime;

        if (time < 0 && ObjectToDestroy != null)
        {
            if (detachChildren == true)
            {
                transform.DetachChildren();
            }

            // Despite its name, ObjectToDestroy is instantiated here at this object's position and
            // rotation as a replacement.
            Instantiate(ObjectToDestroy, transform.position, transform.rotation);
            Destroy(gameObject);
        }

        if (time < 0 && ObjectToDestroy == null)
        {
            if (detachChildren == true)
            {
                transform.DetachChildren();
            }

            if (destroyChildren == true)
            {
                // GetComponentsInChildren includes this object's own Transform, so the loop also
                // destroys gameObject. Destroy is deferred until the end of the frame.
                Component[] childs = gameObject.GetComponentsInChildren(typeof(Transform));

                foreach (Transform child in childs)
                {
                    Destroy(child.gameObject);
                }
            }

            Destroy(gameObject);
        }
    }
}
