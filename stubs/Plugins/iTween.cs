// Stand-in replacement of the iTween tweening plug-in, written from its callers in src/: each static
// call adds one iTween component to the object, which plays the tween from its Update on scaled time
// (Time.deltaTime) and removes itself when done. Only what the game's scripts use: Hash, MoveTo,
// MoveBy, RotateBy, FadeTo, ValueTo, LookTo, Stop and Resume. Keys are read in any case; numbers may be
// int, float or double. Known keys: position, x, y, z, alpha, from, to, time (1 s if neither time nor
// speed is given), speed (time = distance / speed, taking precedence over time), delay, easetype
// (linear, easeInOutExpo; any other or none eases out exponentially), looptype (none, loop = rewind
// and replay, pingPong), onupdate (ValueTo), oncomplete and oncompletetarget. When a tween starts it
// ends any running tween of the same kind on the object. A paused tween is a disabled component.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class iTween : MonoBehaviour {

	enum Kind { MoveTo, MoveBy, RotateBy, FadeTo, ValueTo, LookTo }

	// Every tween not yet finished, for Resume.
	static List<iTween> tweens = new List<iTween>();

	Kind kind;
	Hashtable args;
	float duration = 1f;
	float delayLeft;
	string easeType = "";
	string loopType = "none";
	bool started;
	bool finished;
	bool backwards;
	float runTime;

	// What the tween changes, from and to, taken when it starts (after its delay).
	Vector3 fromVector, toVector;
	Quaternion fromRotation, toRotation;
	float fromValue, toValue;
	// Share of a MoveBy or RotateBy already applied to the transform.
	float applied;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.FadeTo); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ValueTo); }

	public static void LookTo(GameObject target, Vector3 looktarget, float time) {
		Launch(target, Hash("looktarget", looktarget, "time", time), Kind.LookTo);
	}

	// Ends every tween on the object, without completing it.
	public static void Stop(GameObject target) {
		if (target == null) return;
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.Finish();
		}
	}

	// Lets every paused (disabled) tween run again.
	public static void Resume() {
		tweens.RemoveAll(t => t == null);
		foreach (iTween tween in tweens.ToArray()) {
			if (!tween.finished) tween.enabled = true;
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind) {
		if (target == null) return;
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Hashtable(System.StringComparer.OrdinalIgnoreCase);
		if (args != null) {
			foreach (DictionaryEntry entry in args) tween.args[entry.Key] = entry.Value;
		}
		tween.duration = tween.GetFloat("time", 1f);
		tween.delayLeft = tween.GetFloat("delay", 0f);
		tween.easeType = tween.GetString("easetype", "");
		tween.loopType = tween.GetString("looptype", "none");
		tweens.Add(tween);
	}

	void Update() {
		if (finished || args == null) return;
		float step = Time.deltaTime;
		if (!started) {
			delayLeft -= step;
			if (delayLeft > 0f) return;
			// The part of this frame past the delay already counts.
			step = -delayLeft;
			Begin();
		}
		runTime += step;
		float percent = duration > 0f ? runTime / duration : 1f;
		if (percent >= 1f) {
			if (duration <= 0f || Is(loopType, "none")) {
				Complete();
				return;
			}
			runTime %= duration;
			percent = runTime / duration;
			if (Is(loopType, "pingpong")) backwards = !backwards;
		}
		Apply(Ease(backwards ? 1f - percent : percent));
	}

	void OnDestroy() {
		tweens.Remove(this);
	}

	void Begin() {
		started = true;
		foreach (iTween other in GetComponents<iTween>()) {
			if (other != this && other.started && !other.finished && other.kind == kind) other.Finish();
		}
		switch (kind) {
		case Kind.MoveTo:
			fromVector = transform.position;
			object position = args["position"];
			if (position is Transform) toVector = ((Transform)position).position;
			else if (position is Vector3) toVector = (Vector3)position;
			else toVector = fromVector;
			break;
		case Kind.MoveBy:
			toVector = new Vector3(GetFloat("x", 0f), GetFloat("y", 0f), GetFloat("z", 0f));
			break;
		case Kind.RotateBy:
			// Amounts are whole turns: 0.25 is 90 degrees.
			toVector = new Vector3(GetFloat("x", 0f), GetFloat("y", 0f), GetFloat("z", 0f)) * 360f;
			break;
		case Kind.FadeTo:
			fromValue = CurrentAlpha();
			toValue = GetFloat("alpha", 0f);
			break;
		case Kind.ValueTo:
			fromValue = GetFloat("from", 0f);
			toValue = GetFloat("to", 0f);
			break;
		case Kind.LookTo:
			fromRotation = transform.rotation;
			Vector3 direction = (Vector3)args["looktarget"] - transform.position;
			toRotation = direction == Vector3.zero ? fromRotation : Quaternion.LookRotation(direction);
			break;
		}
		if (args["speed"] != null && (kind == Kind.MoveTo || kind == Kind.MoveBy)) {
			float speed = GetFloat("speed", 0f);
			float distance = kind == Kind.MoveTo ? Vector3.Distance(fromVector, toVector) : toVector.magnitude;
			if (speed > 0f) duration = distance / speed;
		}
	}

	// Puts the object where the tween is at the eased share t (0 start, 1 end).
	void Apply(float t) {
		switch (kind) {
		case Kind.MoveTo:
			transform.position = Vector3.Lerp(fromVector, toVector, t);
			break;
		case Kind.MoveBy:
			transform.Translate(toVector * (t - applied));
			applied = t;
			break;
		case Kind.RotateBy:
			transform.Rotate(toVector * (t - applied));
			applied = t;
			break;
		case Kind.FadeTo:
			SetAlpha(Mathf.Lerp(fromValue, toValue, t));
			break;
		case Kind.ValueTo:
			string onupdate = GetString("onupdate", null);
			if (onupdate != null) gameObject.SendMessage(onupdate, Mathf.Lerp(fromValue, toValue, t));
			break;
		case Kind.LookTo:
			transform.rotation = Quaternion.Slerp(fromRotation, toRotation, t);
			break;
		}
	}

	void Complete() {
		Apply(1f);
		Finish();
		string oncomplete = GetString("oncomplete", null);
		if (oncomplete != null) {
			GameObject receiver = args["oncompletetarget"] as GameObject;
			if (receiver == null) receiver = gameObject;
			receiver.SendMessage(oncomplete);
		}
	}

	void Finish() {
		finished = true;
		tweens.Remove(this);
		Destroy(this);
	}

	float Ease(float t) {
		if (Is(easeType, "linear")) return t;
		if (t <= 0f) return 0f;
		if (t >= 1f) return 1f;
		if (Is(easeType, "easeinoutexpo")) {
			return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, 10f - 20f * t);
		}
		return 1f - Mathf.Pow(2f, -10f * t);
	}

	float CurrentAlpha() {
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
			foreach (Material m in r.materials) return m.color.a;
		}
		return 1f;
	}

	void SetAlpha(float alpha) {
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
			foreach (Material m in r.materials) {
				Color c = m.color;
				c.a = alpha;
				m.color = c;
			}
		}
	}

	float GetFloat(string key, float fallback) {
		object value = args[key];
		return value == null ? fallback : System.Convert.ToSingle(value);
	}

	string GetString(string key, string fallback) {
		object value = args[key];
		return value == null ? fallback : value.ToString();
	}

	static bool Is(string a, string b) {
		return string.Equals(a, b, System.StringComparison.OrdinalIgnoreCase);
	}
}
