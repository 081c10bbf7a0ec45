/*
 * Small helpers shared by the shooter kit. PlaySoundAtPosition plays a clip from a short-lived
 * object at a point, under a parent when one is given so that the sound moves with it, and
 * removes the object once the clip has played. SetParentToObject hangs an object under a
 * transform, keeping where it is in the world.
 */
using UnityEngine;

public static class TPSA_Utils
{
    /// <summary>
    /// Plays clip at volume from a new object at position, made a child of parent when one is
    /// given. Nothing happens for a null clip. The object is destroyed after the clip's length.
    /// distance is the range the sound carries.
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
        source.maxDistance = distance;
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
}
