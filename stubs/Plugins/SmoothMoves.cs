// Stand-in for the SmoothMoves 2D bone-animation plug-in: BoneAnimation records the clip last played.
using UnityEngine;

namespace SmoothMoves
{
	public class BoneAnimation : MonoBehaviour
	{
		public string lastClip { get; private set; }

		public void Play(string clipName) { lastClip = clipName; }
	}
}
