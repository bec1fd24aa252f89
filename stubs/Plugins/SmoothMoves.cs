// Stand-in for the SmoothMoves 2D bone-animation plug-in: BoneAnimation records the clips played.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public class BoneAnimation : MonoBehaviour
	{
		readonly List<string> m_played = new List<string>();
		public IList<string> playedClips { get { return m_played; } }
		public string lastClip { get { return m_played.Count > 0 ? m_played[m_played.Count - 1] : null; } }

		public void Play(string clipName) { m_played.Add(clipName); }
	}
}
