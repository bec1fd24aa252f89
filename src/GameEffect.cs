/*
 * Spawns effect prefabs chosen by eGameEf, either as free world objects or as children of the UI
 * root held by GlobalData, and can destroy them after a delay. Every method indexes m_objEf by the
 * enum's integer value, so the array order must match the enum order. InstKillBox keeps at most
 * one live copy in m_objKillBox and replaces it on each call.
 */
using UnityEngine;

public class GameEffect : MonoBehaviour {
	
	/// <summary>
	/// Effect prefabs, where element n serves the eGameEf member whose value is n. For example, a
	/// member with value 3 uses m_objEf[3].
	/// </summary>
	public GameObject[] m_objEf;
	private GameObject m_objKillBox;
	
	public void InstKillBox( eGameEf eKind  ) {
		// 부모 자식간의 TransForm 이 꼬일 수 있으므로 지우고 새로만듬
		if( m_objKillBox != null ) {
			Destroy(m_objKillBox);
		}
		
		// Scale and position are read from the prefab before parenting. Assigning a parent keeps
		// the world values and changes the local ones, so these are reapplied afterwards as local
		// values under the UI root.
		Vector3 Scale= m_objEf[(int)eKind].transform.localScale;
		Vector3 Pos	 = m_objEf[(int)eKind].transform.position;
		
		m_objKillBox = Instantiate(m_objEf[(int)eKind]) as GameObject;
		
		// 부모 찾기
		m_objKillBox.transform.parent = GlobalData.instance.UIRoot.transform;
		m_objKillBox.transform.localScale =  Scale;
		m_objKillBox.transform.localPosition = Pos;
		
		Destroy(m_objKillBox, 2.0f);
	}
	
	// 이펙트 만들기 ( 이펙트 종류 ) 
	public void InstEffect( eGameEf eKind ) {
		Instantiate(m_objEf[(int)eKind]);
	}
	
	// 시간에 맞춰서 이펙트 만들기 ( 이펙트 종류, 삭제될 시간 )
	public void InstEffect( eGameEf eKind, float fDeleteTime ) {
		GameObject obj = Instantiate(m_objEf[(int)eKind]) as GameObject;
		Destroy(obj, fDeleteTime);
	}
	
	// 이펙트 만들기 ( 이펙트 종류 , 생성 위치 )
	public void InstEffect( eGameEf eKind, Vector3 vPos ) {
		Instantiate(m_objEf[(int)eKind], vPos, m_objEf[(int)eKind].transform.rotation);
	}
	
	// 이펙트 만들기 ( 이펙트 종류, 생성 위치, 삭제될 시간  )
	public void InstEffect( eGameEf eKind, Vector3 vPos, float fDeleteTime ) {
		GameObject obj = Instantiate(m_objEf[(int)eKind], vPos, m_objEf[(int)eKind].transform.rotation) as GameObject;
		Destroy(obj, fDeleteTime);
	}
	
	/// <summary>
	/// The parent is set after spawning, so the effect keeps vPos as its world position.
	/// </summary>
	public void InstEffect( eGameEf eKind, Vector3 vPos, GameObject objParent, float fDeleteTime ) {
		GameObject obj = Instantiate(m_objEf[(int)eKind], vPos, m_objEf[(int)eKind].transform.rotation) as GameObject;
		obj.transform.parent = objParent.transform;
		Destroy(obj, fDeleteTime);
	}
	
	public void InstUIEffect(eGameEf eKind ) {
		Vector3 kScale = m_objEf[(int)eKind].transform.localScale;
		Vector3 kPos = m_objEf[(int)eKind].transform.position;
		GameObject obj = Instantiate(m_objEf[(int)eKind]) as GameObject;
		
		// 부모의 설정
		obj.transform.parent = GlobalData.instance.UIRoot.transform;
		obj.transform.localScale = kScale;
		obj.transform.localPosition = kPos;
	}
	
	public void InstUIEffect( eGameEf eKind, float delete_time ) {
		Vector3 kScale = m_objEf[(int)eKind].transform.localScale;
		Vector3 kPos = m_objEf[(int)eKind].transform.position;
		GameObject obj = Instantiate(m_objEf[(int)eKind]) as GameObject;
		
		// 부모의 설정
		obj.transform.parent = GlobalData.instance.UIRoot.transform;
		obj.transform.localScale = kScale;
		obj.transform.localPosition = kPos;
		Destroy(obj, delete_time);
	}
	
	/// <summary>
	/// Unlike the other UI overloads, this one uses the given pos as the local position instead of
	/// the prefab's position.
	/// </summary>
	public void InstUIEffect( eGameEf eKind, float delete_time, Vector3 pos ) {
		Vector3 kScale = m_objEf[(int)eKind].transform.localScale;
		GameObject obj = Instantiate(m_objEf[(int)eKind]) as GameObject;
		
		// 부모의 설정
		obj.transform.parent = GlobalData.instance.UIRoot.transform;
		obj.transform.localScale = kScale;
		obj.transform.localPosition = pos;
		Destroy(obj, delete_time);
	}
}
