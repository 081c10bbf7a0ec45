/*
 * Relays game events. Components call EnemyDestroyed or SoldierBulletCollidePlayer on the scene
 * object named Broadcaster, and that raises the matching static event for its subscribers. Because
 * the events are static, handlers register on the class rather than on an instance.
 */
using UnityEngine;

public class EventBroadcaster : MonoBehaviour
{
    public delegate void EventAction();
    /// <summary>
    /// Static events persist across scene loads, so a handler stays registered until its owner
    /// unsubscribes.
    /// </summary>
    public static event EventAction EnemySoldierDestroyedEventMsg;
    public static event EventAction SoldierBulletCollidingPlayerEvent;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void EnemyDestroyed()
    {
        print("Enemy Soldier Destroyed Message in Broadcasdt");
        if (EnemySoldierDestroyedEventMsg != null) EnemySoldierDestroyedEventMsg();
    }

    public void SoldierBulletCollidePlayer()
    {
        if (SoldierBulletCollidingPlayerEvent != null) SoldierBulletCollidingPlayerEvent();
    }

    public void PlayerBulletCollideSoldier()
    {
        // Only logs; no event is raised for player hits.
        Debug.Log("Coming here");
    }
}
