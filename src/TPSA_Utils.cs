/*
 * Small helpers shared by the shooter kit. PlaySoundAtPosition plays a clip from a short-lived
 * object at a point, under a parent when one is given so that the sound moves with it, and
 * removes the object once the clip has played. SetParentToObject hangs an object under a
 * transform, keeping where it is in the world. RaycastIgnoring is a raycast that passes through
 * the colliders of one hierarchy, for the player's camera and the zombie's eyes, whose rays start
 * on or inside their own body.
 */
using UnityEngine;

public static class TPSA_Utils
{
    /// <summary>
    /// Plays clip at volume from a new object at position, made a child of parent when one is
    /// given. Nothing happens for a null clip. The object is destroyed after the clip's length.
    /// distance is the range the sound is meant to carry; this helper sets no falloff, as the
    /// source only gets its clip and volume.
    /// </summary>
    public static void PlaySoundAtPosition(AudioClip clip, Vector3 position, float volume, Transform parent, float distance)
    {
        if (clip == null)
            return;

        GameObject soundObject = new GameObject("Sound " + clip.name);
        soundObject.transform.position = position;
        if (parent != null)
        {
            soundObject.transform.parent = parent;
        }

        AudioSource source = soundObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.Play();

        Object.Destroy(soundObject, clip.length);
    }

    /// <summary>
    /// Makes obj a child of parent, keeping its world position and rotation; a muzzle flash made
    /// at the muzzle then follows the gun. Nothing happens for a null obj.
    /// </summary>
    public static void SetParentToObject(GameObject obj, Transform parent)
    {
        if (obj == null)
            return;

        obj.transform.parent = parent;
    }

    /// <summary>
    /// Casts a ray of at most maxDistance from origin along direction and gives the nearest hit
    /// whose collider is not ignoreRoot or under it. When the ray meets an ignored collider it
    /// carries on from where it leaves that collider's bounds. The hit's distance is measured
    /// from origin. With a null ignoreRoot this is a plain Physics.Raycast.
    /// </summary>
    public static bool RaycastIgnoring(Vector3 origin, Vector3 direction, float maxDistance, Transform ignoreRoot, out RaycastHit hit)
    {
        Vector3 dir = direction.normalized;
        Vector3 start = origin;
        float travelled = 0f;

        // A few passes are enough to get out of a body made of several colliders.
        for (int pass = 0; pass < 8; pass++)
        {
            if (!Physics.Raycast(start, dir, out hit, maxDistance - travelled))
                return false;

            if (ignoreRoot == null || !IsUnder(hit.collider.transform, ignoreRoot))
            {
                hit.distance += travelled;
                return true;
            }

            float step = hit.distance + ExitDistance(hit.collider.bounds, hit.point, dir) + 0.001f;
            travelled += step;
            if (travelled >= maxDistance)
                break;
            start = origin + dir * travelled;
        }

        hit = new RaycastHit();
        return false;
    }

    static bool IsUnder(Transform t, Transform root)
    {
        for (; t != null; t = t.parent)
        {
            if (t == root)
                return true;
        }
        return false;
    }

    /// <summary>
    /// How far a ray from point along dir travels before it leaves the box; 0 when it is
    /// already out.
    /// </summary>
    static float ExitDistance(Bounds box, Vector3 point, Vector3 dir)
    {
        Vector3 min = box.min;
        Vector3 max = box.max;
        float exit = float.MaxValue;

        if (dir.x != 0f) exit = Mathf.Min(exit, ((dir.x > 0f ? max.x : min.x) - point.x) / dir.x);
        if (dir.y != 0f) exit = Mathf.Min(exit, ((dir.y > 0f ? max.y : min.y) - point.y) / dir.y);
        if (dir.z != 0f) exit = Mathf.Min(exit, ((dir.z > 0f ? max.z : min.z) - point.z) / dir.z);

        if (exit == float.MaxValue || exit < 0f)
            return 0f;
        return exit;
    }
}
