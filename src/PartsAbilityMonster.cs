/*
 * Applies the player's mounted gun-part abilities to one monster. Start copies each ability slot
 * from userData into a local array and precomputes its extra damage, then OneCheck applies the
 * reflect value once. Update ticks burn, freeze and attack-down effects, and the public
 * OccurrenceCheck rolls fire, ice and electricity procs at a hit position. Each slot's copy holds
 * its live timer and flags, and AbilityInitSetting ends an effect by restoring the saved values.
 */
using UnityEngine;

public class PartsAbilityMonster : MonoBehaviour
{
    public bool m_bBoss;
    public GameObject m_objBody;

    private UserSaveData userData;
    private NpcGData npcGData;
    private NpcManager npcManager;

    private GameEffect gameEffect;

    private float m_fBaseSpeed;
    private int m_iBasePower;

    /// <summary>
    /// One slot per mounted part, so MaxPartsMount must not exceed 5.
    /// </summary>
    private stPartsMountAbility[] m_stBaseAbility = new stPartsMountAbility[5];

    private void Awake()
    {
        userData = GlobalData.instance.userData;

        gameEffect = GlobalData.instance.gameEffect;
    }

    private void Start()
    {
        npcGData = GetComponent<NpcGData>();
        npcManager = GetComponent<NpcManager>();

        for (int i = 0; i < GlobalData.instance.MaxPartsMount; ++i)
        {
            AbilityInitSetting(i);
        }

        // Captured after the slots are copied; freeze and attack-down restore speed and power to
        // these values.
        m_fBaseSpeed = npcGData.m_fSpeed;
        m_iBasePower = npcGData.m_iPower;

        OneCheck();
    }

    private void Update()
    {
        ContinueCheck();
    }

    // 어빌리티 초기화
    private void AbilityInitSetting(int iIndex)
    {
        // Restores the slot's saved timer, counter and active flag. iAddPower is iPower percent of
        // the gun damage, so 20 with gun damage 150 gives 30.
        m_stBaseAbility[iIndex].iType = userData.m_stPartsMountAbility[iIndex].iType;
        m_stBaseAbility[iIndex].bOccurrence = userData.m_stPartsMountAbility[iIndex].bOccurrence;
        m_stBaseAbility[iIndex].fChance = userData.m_stPartsMountAbility[iIndex].fChance;
        m_stBaseAbility[iIndex].fTime = userData.m_stPartsMountAbility[iIndex].fTime;
        m_stBaseAbility[iIndex].iPower = userData.m_stPartsMountAbility[iIndex].iPower;
        m_stBaseAbility[iIndex].fTemp = userData.m_stPartsMountAbility[iIndex].fTemp;
        m_stBaseAbility[iIndex].fChancePer = userData.m_stPartsMountAbility[iIndex].fChancePer;

        m_stBaseAbility[iIndex].iAddPower = (int)((m_stBaseAbility[iIndex].iPower / 100f) * userData.m_iGunDamage);      // 추가 데미지 구하기
    }

    // 한번만 실행할 것들 체크하기
    private void OneCheck()
    {
        // ElectricityRelfect is the only one-time effect, and it is applied from Start.
        for (int index = 0; index < GlobalData.instance.MaxPartsMount; ++index)
        {
            if (m_stBaseAbility[index].iType == (int)eGunPartsAbility.None)
            {
                continue;
            }

            switch (m_stBaseAbility[index].iType)
            {
                case (int)eGunPartsAbility.ElectricityRelfect:
                    ElectricityRelfectCheck(index);
                    break;
            }
        }
    }

    // 지속 효과 체크하기
    private void ContinueCheck()
    {
        for (int index = 0; index < GlobalData.instance.MaxPartsMount; ++index)
        {
            if (m_stBaseAbility[index].iType == (int)eGunPartsAbility.None)
            {
                continue;
            }

            switch (m_stBaseAbility[index].iType)
            {
                case (int)eGunPartsAbility.FireBullet:
                    FireContinue(index);
                    break;
                case (int)eGunPartsAbility.IceBullet:
                    IceContinue(index);
                    break;
                case (int)eGunPartsAbility.MonsterAttDown:
                    AttDownContinue(index);
                    break;
            }
        }
    }

    // 불 지속
    private void FireContinue(int iIndex)
    {
        if (!m_stBaseAbility[iIndex].bOccurrence)
        {
            return;
        }
        // Bosses take no burn damage over time.
        if (m_bBoss)
        {
            return;
        }

        m_stBaseAbility[iIndex].fTime -= Time.deltaTime;

        // 시간이 지났다면 초기화
        if (m_stBaseAbility[iIndex].fTime <= 0.0f)
        {
            AbilityInitSetting(iIndex);
        }
        else
        {
            // 추가 데미지 주기
            m_stBaseAbility[iIndex].fTemp += Time.deltaTime;
            // Burn deals iAddPower each time 0.2 seconds have built up and drops the remainder, so
            // a 1-second burn gives about five ticks.
            if (m_stBaseAbility[iIndex].fTemp >= 0.2f)
            {
                m_stBaseAbility[iIndex].fTemp = 0.0f;
                npcGData.m_iHealth -= m_stBaseAbility[iIndex].iAddPower;
            }
        }
    }

    // 얼음 지속
    private void IceContinue(int iIndex)
    {
        if (!m_stBaseAbility[iIndex].bOccurrence)
        {
            return;
        }

        m_stBaseAbility[iIndex].fTime -= Time.deltaTime;

        // 시간이 지났다면 초기화
        if (m_stBaseAbility[iIndex].fTime <= 0.0f)
        {
            // On expiry the slot gets its saved values back, which also resets fTemp, and the
            // speed captured in Start returns; the mesh color is restored only for non-bosses.
            AbilityInitSetting(iIndex);

            // 속성 초기화
            npcGData.m_fSpeed = m_fBaseSpeed;
            npcGData.m_bIceColor = false;

            if (!m_bBoss)
            {
                npcManager.m_objMesh.renderer.material.color = npcManager.m_NormalColor;
            }
        }
        else
        {
            //스피드 초기화 하고 한번만 속도를 줄이도록
            if (m_stBaseAbility[iIndex].fTemp >= 0.0f)
            {
                // An fTemp of -1 marks the freeze as applied, so speed is zeroed once per freeze;
                // a new proc while frozen only refreshes the timer.
                npcGData.m_fSpeed = 0;
                // 스피드가 떨어졌을시 날라가지 않도록
                m_stBaseAbility[iIndex].fTemp = -1f;
                npcGData.m_bIceColor = true;
            }
        }
    }

    private void AttDownContinue(int iIndex)
    {
        // Follows the shared userData.m_bMonsterAttDown flag. When on, power drops by iPower but
        // not below 0; when off, the slot resets and power returns, capped at the base. Power 10
        // with iPower 15 goes to 0, then back to 10.
        if (userData.m_bMonsterAttDown && !m_stBaseAbility[iIndex].bOccurrence)
        {
            m_stBaseAbility[iIndex].bOccurrence = true;
            npcGData.m_iPower -= m_stBaseAbility[iIndex].iPower;
            if (npcGData.m_iPower < 0)
            {
                npcGData.m_iPower = 0;
            }
        }
        else if (!userData.m_bMonsterAttDown && m_stBaseAbility[iIndex].bOccurrence)
        {
            AbilityInitSetting(iIndex);
            npcGData.m_iPower += m_stBaseAbility[iIndex].iPower;
            if (npcGData.m_iPower > m_iBasePower)
            {
                npcGData.m_iPower = m_iBasePower;
            }
        }
    }

    // 발동하는지 체크하기
    public void OccurrenceCheck(Vector3 vPos)
    {
        // Public entry for a hit at vPos; each fire, ice or electricity slot rolls on its own.
        for (int index = 0; index < GlobalData.instance.MaxPartsMount; ++index)
        {
            if (m_stBaseAbility[index].iType == (int)eGunPartsAbility.None)
            {
                continue;
            }

            switch (m_stBaseAbility[index].iType)
            {
                case (int)eGunPartsAbility.FireBullet:
                    FireOccurrence(index, vPos);
                    break;
                case (int)eGunPartsAbility.IceBullet:
                    IceOccurrence(index);
                    break;
                case (int)eGunPartsAbility.ElectricityBullet:
                    ElectricityOccurrence(index, vPos);
                    break;
            }
        }
    }

    // 불속성
    private void FireOccurrence(int iIndex, Vector3 vPos)
    {
        float fChance = m_stBaseAbility[iIndex].fChancePer;

        // Random.value lies in 0 to 1, so fChancePer works as a probability: 0.25 procs on about
        // one hit in four.
        if (Random.value >= fChance)
        {
            return;
        }

        m_stBaseAbility[iIndex].bOccurrence = true;
        // A new proc refreshes the burn duration from the saved time, and the flame effect follows
        // m_objBody for that long.
        m_stBaseAbility[iIndex].fTime = userData.m_stPartsMountAbility[iIndex].fTime;

        gameEffect.InstEffect(eGameEf.FireExplosion, vPos, 1f);
        gameEffect.InstEffect(eGameEf.FireContinue, vPos, m_objBody, m_stBaseAbility[iIndex].fTime);
    }

    // 얼음 속성
    private void IceOccurrence(int iIndex)
    {
        float fChance = m_stBaseAbility[iIndex].fChancePer;

        if (Random.value >= fChance)
        {
            return;
        }

        m_stBaseAbility[iIndex].bOccurrence = true;

        m_stBaseAbility[iIndex].fTime = userData.m_stPartsMountAbility[iIndex].fTime;
        // Ice deals iAddPower once at proc time; IceContinue handles the slowdown.
        npcGData.m_iHealth -= m_stBaseAbility[iIndex].iAddPower;
    }

    // 전기 속성
    private void ElectricityOccurrence(int iIndex, Vector3 vPos)
    {
        float fChance = m_stBaseAbility[iIndex].fChancePer;

        if (Random.value >= fChance)
        {
            return;
        }

        // Here fTime serves as the sphere radius. Each Body or Boss_Body collider inside gets
        // RangeDamage with iAddPower, and the slot is not marked active.
        Collider[] colliders = Physics.OverlapSphere(vPos, m_stBaseAbility[iIndex].fTime);

        foreach (Collider col in colliders)
        {
            if (col.tag == "Body" || col.tag == "Boss_Body")
            {
                col.collider.SendMessage("RangeDamage", m_stBaseAbility[iIndex].iAddPower, SendMessageOptions.DontRequireReceiver);

                Vector3 vEffectPos = col.transform.position;
                vEffectPos.z -= 1.5f;

                gameEffect.InstEffect(eGameEf.ElectricityBall, vEffectPos, col.gameObject, 1f);
            }
        }
    }

    // 반사 데미지 구하기
    private void ElectricityRelfectCheck(int index)
    {
        // The reflect percentage is taken from the slot's chance value.
        npcGData.m_fReflectDmgPer = m_stBaseAbility[index].fChancePer;
    }
}
