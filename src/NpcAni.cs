/*
 * Awake finds the Animation on this object or a child; each named method plays its clip unless it
 * was the last one asked for, so calling Walk every frame does not restart the walk.
 */
using UnityEngine;

// 몬스터 애니메이션: 바뀔 때만 클립을 재생한다
public class NpcAni : MonoBehaviour
{
	private Animation m_Animation;
	private string m_strCurAni = string.Empty;

	private void Awake()
	{
		m_Animation = GetComponentInChildren<Animation>();
	}

	public void Walk()		{ Play("walk"); }
	public void Run()		{ Play("run"); }
	public void Idle()		{ Play("idle"); }
	public void Attack()	{ Play("attack"); }
	public void Death()		{ Play("death"); }
	public void Throw()		{ Play("throw"); }
	public void Jump()		{ Play("jump"); }

	private void Play(string strAni)
	{
		if (m_strCurAni == strAni) return;
		m_strCurAni = strAni;
		m_Animation.Play(strAni);
	}
}
