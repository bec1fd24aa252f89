/*
 * Declares NPC states and the interface an NPC state handler implements.
 */
using UnityEngine;

public enum eNpcState
{
	Walk,
	Attack,
	Death
}

public interface NpcState
{
	void SetInfo(float fAttackDelay);
	void SetState(eNpcState eState);
	void Walk();
	void Attack();
	void Damage();
	void Death();
}
