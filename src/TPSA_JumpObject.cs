/*
 * Tags a scene object with the kind of jump it allows.
 */
using UnityEngine;

[System.Serializable]
public class TPSA_Jump
{
    public enum Type { JumpOver, StepUp, JumpWall }
}

public class TPSA_JumpObject : MonoBehaviour
{
    public TPSA_Jump.Type JumpType;	
}
