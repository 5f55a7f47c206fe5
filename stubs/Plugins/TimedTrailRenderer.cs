// Stand-in for the community TimedTrailRenderer script: a component that only keeps whether the trail emits.
using UnityEngine;

public class TimedTrailRenderer : MonoBehaviour
{
	public bool emit;
}
