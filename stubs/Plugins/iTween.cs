// Stand-in for the iTween tweening library: move, scale, value and punch tweens run over time as a component on their target.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		elastic
	}

	private static List<iTween> tweens = new List<iTween>();

	private string type;
	private string tweenName;
	private float time = 1f;
	private EaseType easeType = EaseType.linear;
	private bool ignoreTimeScale;
	private Vector3 vectorFrom;
	private Vector3 vectorTo;
	private float valueFrom;
	private float valueTo;
	private string onUpdate;
	private string onComplete;
	private object onCompleteParams;
	private float elapsed;
	private float lastRealTime;
	private bool stopped;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}

		return hash;
	}

	/// <summary>
	/// Moves to the world position given by "x" and "z"; an axis not given keeps its value.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = launch(target, "move", args);
		tween.vectorFrom = target.transform.position;
		tween.vectorTo = tween.vectorFrom;
		if(args.Contains("x")) {
			tween.vectorTo.x = (float) args["x"];
		}
		if(args.Contains("z")) {
			tween.vectorTo.z = (float) args["z"];
		}
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = launch(target, "scale", args);
		tween.vectorFrom = target.transform.localScale;
		tween.vectorTo = (Vector3) args["scale"];
	}

	/// <summary>
	/// Sends "onupdate" to the target every frame with the current value between "from" and "to".
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = launch(target, "value", args);
		tween.valueFrom = (float) args["from"];
		tween.valueTo = (float) args["to"];
	}

	/// <summary>
	/// Shakes the scale by the amount, dying out, and ends at the scale it started from.
	/// </summary>
	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Vector3 baseScale = target.transform.localScale;
		foreach(iTween running in tweens) {
			if(running.gameObject == target && running.type == "punch") {
				baseScale = running.vectorFrom;
			}
		}

		iTween tween = launch(target, "punch", Hash("time", time));
		tween.vectorFrom = baseScale;
		tween.vectorTo = amount;
	}

	public static void Stop(GameObject target)
	{
		foreach(iTween tween in tweens.ToArray()) {
			if(tween.gameObject == target) {
				tween.stop();
			}
		}
	}

	/// <summary>
	/// Stops the target's tweens that were given this name.
	/// </summary>
	public static void Stop(GameObject target, string name)
	{
		foreach(iTween tween in tweens.ToArray()) {
			if(tween.gameObject == target && tween.tweenName == name) {
				tween.stop();
			}
		}
	}

	/// <summary>
	/// A new tween replaces the target's running tweens of the same type.
	/// </summary>
	private static iTween launch(GameObject target, string type, Hashtable args)
	{
		foreach(iTween running in tweens.ToArray()) {
			if(running.gameObject == target && running.type == type) {
				running.stop();
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.tweenName = args["name"] as string;
		if(args.Contains("time")) {
			tween.time = (float) args["time"];
		}
		if(args.Contains("easetype")) {
			tween.easeType = (EaseType) args["easetype"];
		}
		if(args.Contains("ignoretimescale")) {
			tween.ignoreTimeScale = (bool) args["ignoretimescale"];
		}
		tween.onUpdate = args["onupdate"] as string;
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteParams = args["oncompleteparams"];
		tween.lastRealTime = Time.realtimeSinceStartup;
		tweens.Add(tween);
		return tween;
	}

	private void Update()
	{
		if(stopped) {
			return;
		}

		float now = Time.realtimeSinceStartup;
		elapsed += ignoreTimeScale ? now - lastRealTime : Time.deltaTime;
		lastRealTime = now;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		float eased = ease(t);

		switch(type) {
		case "move":
			transform.position = vectorFrom + (vectorTo - vectorFrom) * eased;
		break;

		case "scale":
			transform.localScale = vectorFrom + (vectorTo - vectorFrom) * eased;
		break;

		case "value":
			if(onUpdate != null) {
				gameObject.SendMessage(onUpdate, valueFrom + (valueTo - valueFrom) * eased, SendMessageOptions.DontRequireReceiver);
			}
		break;

		case "punch":
			transform.localScale = vectorFrom + vectorTo * (Mathf.Sin(t * Mathf.PI * 6f) * (1f - t));
		break;
		}

		if(t >= 1f) {
			stop();
			if(onComplete != null) {
				if(onCompleteParams != null) {
					gameObject.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
				} else {
					gameObject.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	private void OnDestroy()
	{
		tweens.Remove(this);
	}

	private float ease(float t)
	{
		if(easeType == EaseType.elastic && t > 0f && t < 1f) {
			return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
		}

		return t;
	}

	private void stop()
	{
		stopped = true;
		tweens.Remove(this);
		Destroy(this);
	}
}
