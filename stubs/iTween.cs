// Stand-in for iTween (the tweening plug-in): MoveTo moves an object to a point over the given time with the given
// ease, and a new MoveTo on the same object takes over from the one before.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { easeInOutQuart, easeOutBounce, linear }

	public Vector3 from, to;
	public bool isLocal;
	public float time, elapsed;
	public EaseType easeType;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Destroy(target.GetComponent("iTween"));
		iTween tween = target.AddComponent<iTween>();
		tween.isLocal = args["islocal"] is bool && (bool)args["islocal"];
		tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
		tween.to = (Vector3)args["position"];
		tween.time = (float)args["time"];
		tween.easeType = (EaseType)args["easeType"];
	}

	void Update() {
		elapsed += Time.deltaTime;
		float t = time > 0 ? Math.Min(elapsed / time, 1) : 1;
		Vector3 p = from + (to - from) * Ease(t);
		if (isLocal) transform.localPosition = p;
		else transform.position = p;
		if (t >= 1) Destroy(this);
	}

	float Ease(float t) {
		switch (easeType) {
			case EaseType.easeInOutQuart:
				return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (t - 1) * (t - 1) * (t - 1) * (t - 1);
			case EaseType.easeOutBounce:
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default:
				return t;
		}
	}
}
