// Stand-in replacement of the hoMove waypoint-mover plug-in, written from its callers in src/: while
// enabled it moves its object at speed (units a second, scaled time) from its position to each of its
// waypoints in order, facing where it goes, and stays at the last one. currentPoint is the index of
// the waypoint last reached (-1 before the first). Pause holds the walk and Resume goes on with it;
// Stop ends it and disables the component (enabling it again goes on to the next waypoint).
using UnityEngine;
using System.Collections;

public class hoMove : MonoBehaviour {

	public Transform[] waypoints;
	public float speed = 5f;
	public int currentPoint = -1;

	bool paused;

	public void Stop() {
		paused = false;
		enabled = false;
	}

	public void Pause() {
		paused = true;
	}

	public void Resume() {
		paused = false;
	}

	void Update() {
		if (paused || waypoints == null) return;
		int next = currentPoint + 1;
		if (next >= waypoints.Length || waypoints[next] == null) return;
		Vector3 target = waypoints[next].position;
		Vector3 position = transform.position;
		if (target != position) transform.LookAt(target);
		Vector3 moved = Vector3.MoveTowards(position, target, speed * Time.deltaTime);
		transform.position = moved;
		if (moved == target) currentPoint = next;
	}
}
