/*
 * Start maps every index of EnemySoldierMovementPositions to true in a public dictionary, and
 * nothing in this class changes it afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyPositionController : MonoBehaviour
{
    public Dictionary<int, bool> EnemySoldierMovePositionDictionary = new Dictionary<int, bool>();
    public Transform[] EnemySoldierMovementPositions;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < EnemySoldierMovementPositions.Length; i++)
        {
            // Dictionary.Add throws on a duplicate key, so this fill must run only once per
            // instance; for example, three positions give keys 0, 1 and 2.
            EnemySoldierMovePositionDictionary.Add(i, true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
