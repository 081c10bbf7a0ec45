// Stand-in of the HeadLookController head-look script, written from its callers in src/: the game
// only looks it up as a component (TPSA_AI_ZombieBehaviour), so it is an empty behaviour.
using UnityEngine;
using System.Collections;

public class HeadLookController : MonoBehaviour {
}
