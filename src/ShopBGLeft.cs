/*
 * Fills the shop's left box with the current character's portrait, emblem and class sprites, and
 * offers three buttons that leave the shop for other scenes. Each button plays a sound, asks
 * ShopBoxScene to slide both boxes off screen, and loads its target scene after a 0.3 second wait
 * that matches the length of that slide.
 */
using UnityEngine;
using System.Collections;

public class ShopBGLeft : MonoBehaviour {
	
	
	public GameObject m_btnCharEditScene;												// 캐릭터 편집 씬으로
	public GameObject m_btnGunUpgradeScene;												// 총 업그레이드 씬으로
	public GameObject m_btnPartsUpgradeScene;											// 파츠 업그레이드 씬으로
	public UISprite m_sprEmblerem;  													// 캐릭터 엠블럼
	public UISprite m_sprClass;															// 캐릭터 계급
	public UISprite m_sprCharUI;														// 캐릭터 모습
	
	public ShopBoxScene m_ShopBoxScene;

    private UserSaveData userData;
    private SaveData saveData;
    private SoundManager soundManager;

	/// <summary>
	/// Both arrays are indexed by userData.m_iCharacterIndex, so that index must stay in 0..3.
	/// </summary>
	private string[] m_strEmbleremName = {"emblerem_1","emblerem_2","emblerem_3","emblerem_4"};
	private string[] m_strClassName = {"emblerem_01_2","emblerem_02_2","emblerem_03_2","emblerem_04_2"};
	
	/// <summary>
	/// Rows are characters and columns are skins, 4 by 5, so the skin from GetCharacterSkin must
	/// stay in 0..4.
	/// </summary>
	private string[,] m_strCharUIName = {{"in_valery_01","in_valery_02","in_valery_03","in_valery_04","in_valery_05"},
										{"in_bety_01","in_bety_02","in_bety_03","in_bety_04","in_bety_05"},
										{"in_pepper_01","in_pepper_02","in_pepper_03","in_pepper_04","in_pepper_05"},
										{"in_selletia_01","in_selletia_02","in_selletia_03","in_selletia_04","in_selletia_05"}};

	void Awake()
	{
		userData = GlobalData.instance.userData;
		saveData = GlobalData.instance.saveData;
		soundManager = GlobalData.instance.soundManager;
	}
	
	void Start () {
		
		UIEventListener.Get(m_btnCharEditScene).onClick += CharEditSceneEvent;
		UIEventListener.Get(m_btnGunUpgradeScene).onClick += GunUpgradeSceneEvent;
		UIEventListener.Get(m_btnPartsUpgradeScene).onClick += PartsUpgradeSceneEvent;
		
		CharEditBoxSetting();
	}
	
	void OnDestroy()
	{
		UIEventListener.Get(m_btnCharEditScene).onClick -= CharEditSceneEvent;	
		UIEventListener.Get(m_btnGunUpgradeScene).onClick -= GunUpgradeSceneEvent;	
		UIEventListener.Get(m_btnPartsUpgradeScene).onClick -= PartsUpgradeSceneEvent;	
	}
	
	/// <summary>
	/// Example: character index 2 with skin 1 selects "in_pepper_02", "emblerem_3" and
	/// "emblerem_03_2".
	/// </summary>
	void CharEditBoxSetting()
	{
		int iCharacterSkin = saveData.GetCharacterSkin(userData.m_iCharacterIndex);

		m_sprCharUI.spriteName = m_strCharUIName[userData.m_iCharacterIndex, iCharacterSkin];
        m_sprEmblerem.spriteName = m_strEmbleremName[userData.m_iCharacterIndex];
        m_sprClass.spriteName = m_strClassName[userData.m_iCharacterIndex];
	}
	
    void CharEditSceneEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
		// SceneOut starts the slide-out at once; the coroutine below delays the load until it has
		// finished.
		m_ShopBoxScene.SceneOut();
		StartCoroutine(SceneMove("4.CharacterEdit"));
    }	

    void GunUpgradeSceneEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
		m_ShopBoxScene.SceneOut();
		StartCoroutine(SceneMove("11.GunUpgrade"));
    }	

    void PartsUpgradeSceneEvent(GameObject go)
    {
        soundManager.PlayOneShot(eSound.Button);
		m_ShopBoxScene.SceneOut();
		StartCoroutine(SceneMove("8.GunEdit"));
    }		
	
    /// <summary>
    /// The 0.3 second wait equals SceneOut's tween time, so the boxes are off screen before
    /// Application.LoadLevel replaces the scene by name.
    /// </summary>
    IEnumerator SceneMove(string strScene)
    {
        yield return new WaitForSeconds(0.3f);
		Application.LoadLevel(strScene);
    }
}
