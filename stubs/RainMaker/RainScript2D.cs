// Stand-in for the rain asset's 2D renderer script: it keeps its settings and draws nothing.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
	public class RainScript2D : MonoBehaviour
	{
		public float RainIntensity;
		public LayerMask CollisionMask;
	}
}
