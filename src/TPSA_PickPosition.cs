/*
 * Names three heights for a pick object: up, middle or down.
 */
using UnityEngine;

[System.Serializable]
public class TPSA_PickPosition
{
    public enum Position { Up, Middle, Down }
}
