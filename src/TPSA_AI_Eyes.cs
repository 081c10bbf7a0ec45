/*
 * A zombie's sight. While Active, each frame it casts a fan of rays from this object: rays of them
 * spread evenly across fov degrees about its up axis, centred on its forward, each at most
 * distance long. frontHits then holds one hit per ray, in order from the left edge to the right.
 * A ray that meets nothing gives its end point, origin plus direction times distance, with no
 * collider, so TPSA_AI_VisionCone can draw the cone's rim and TPSA_AI_ZombieBehaviour can look for
 * a hit on the Player. The zombie clears Active once
 * it knows where the player is and on death; inactive eyes keep an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class TPSA_AI_Eyes : MonoBehaviour
{
    public bool Active = true;
    public int rays = 12;
    public float fov = 90f;
    public float distance = 10f;

    public List<RaycastHit> frontHits = new List<RaycastHit>();

    void Update()
    {
        frontHits.Clear();

        if (!Active || rays <= 0)
            return;

        Vector3 origin = transform.position;

        for (int i = 0; i < rays; i++)
        {
            // One ray looks straight ahead; more spread from -fov/2 to +fov/2.
            float angle = rays == 1 ? 0f : -fov * 0.5f + fov * i / (rays - 1);
            Vector3 dir = Quaternion.AngleAxis(angle, transform.up) * transform.forward;

            RaycastHit hit;
            if (!Physics.Raycast(origin, dir, out hit, distance))
            {
                hit = new RaycastHit();
                hit.point = origin + dir * distance;
                hit.normal = -dir;
                hit.distance = distance;
            }
            frontHits.Add(hit);
        }
    }
}
