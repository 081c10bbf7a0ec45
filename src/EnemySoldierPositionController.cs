/*
 * Keeps two index-to-flag tables, one for EnemySoldierPositions and one for
 * EnemySoldierInitialPositions. Start sets every index of each array to true. The tables are
 * public and are not changed again in this class.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySoldierPositionController : MonoBehaviour
{
    public Transform[] EnemySoldierPositions;
    public Transform[] EnemySoldierInitialPositions;
    public Dictionary<int, bool> EnemySoldierPositionsDictionary = new Dictionary<int, bool>();
    public Dictionary<int, bool> EnemySoldierInitialPositionDictionary = new Dictionary<int, bool>();
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < EnemySoldierPositions.Length; i++)
        {
            // Keys follow array order, so a key is a position's index in the array; reordering the
            // inspector list changes which position each key refers to.
            EnemySoldierPositionsDictionary.Add(i, true);
        }
        for (int j = 0; j < EnemySoldierInitialPositions.Length; j++)
        {
            // The second table is filled independently, so the two arrays may have different
            // lengths.
            EnemySoldierInitialPositionDictionary.Add(j, true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
