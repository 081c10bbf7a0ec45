// Stand-in of the SmoothFollow camera-follow script, written from its callers in src/: the game only
// turns it off as a component (OKButtonScript), so it is an empty behaviour.
using UnityEngine;
using System.Collections;

public class SmoothFollow : MonoBehaviour {
}
