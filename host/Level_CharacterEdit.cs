// Levels 4.CharacterEdit (status, upgrade, hire and skin boxes) and 11.GunUpgrade (the gun stat panel), with their prefabs.
using UnityEngine;

public static partial class Levels
{
	[Level("4.CharacterEdit")]
	static void CharacterEdit()
	{
		GameObject root = UIRoot();
		root.GetComponentInChildren<Camera>().tag = "MainCamera";
		Prefabs.CharacterModels();
		UIControls_CharacterEdit ctl = Add<UIControls_CharacterEdit>(root, "UIControls_CharacterEdit");
		ctl.m_objCoinPurchase = Prefabs.CoinPurchase;
		ctl.m_objJewelPurchase = Prefabs.JewelPurchase;
		ctl.m_StatusBoxAni = Add<StatusBoxAni>(root, "StatusBoxAni");
		GameObject panel = ctl.m_StatusBoxAni.gameObject;
		// Employ starts before UI_Status hides it, as its cost check needs.
		Employ employ = Add<Employ>(panel, "Employ");
		employ.m_txtEmployDes = Numbered<UILabel>(employ.gameObject, "m_txtEmployDes", 3);
		StatusBox status = Add<StatusBox>(panel, "StatusBox");
		status.m_prgStatusBar = Numbered<UIProgressBar>(status.gameObject, "m_prgStatusBar", 6);
		status.m_txtStatus = Numbered<UILabel>(status.gameObject, "m_txtStatus", 6);
		UpgradeBox upgrade = Add<UpgradeBox>(panel, "UpgradeBox");
		upgrade.m_objPanelUpgradeInfo = Prefabs.UpgradeInfo;
		UI_Status ui = Add<UI_Status>(root, "UI_Status");
		employ.m_UI_Status = status.m_UI_Status = upgrade.m_UI_Status = ui;
		employ.m_UpgradeBox = ui.m_UpgradeBox = upgrade;
		ui.m_objEmployBox = employ;
		ui.m_StatusBox = status;
		ui.m_Skin = Add<Skin>(root, "Skin");
		ui.m_Skin.m_objGalleryBtnPrefab = Prefabs.Gallery;
	}

	[Level("11.GunUpgrade")]
	static void GunUpgrade()
	{
		GameObject root = UIRoot();
		Prefabs.CharacterModels();
		Add<CharacterImgSetting>(root, "CharacterImgSetting");
		UIControls_GunUpgrade ctl = Add<UIControls_GunUpgrade>(root, "UIControls_GunUpgrade");
		ctl.m_objCoinPurchase = Prefabs.CoinPurchase;
		ctl.m_objJewelPurchase = Prefabs.JewelPurchase;
		UI_Middle mid = Add<UI_Middle>(root, "UI_Middle");
		mid.m_btnLock = Numbered<UIButton>(mid.gameObject, "m_btnLock", 4);
		mid.m_sprArrow = Numbered<UISprite>(mid.gameObject, "m_sprArrow", 4);
		mid.m_txtTxt = Numbered<UILabel>(mid.gameObject, "m_txtTxt", 4);
		mid.m_txtCurAbility = Numbered<UILabel>(mid.gameObject, "m_txtCurAbility", 4);
		mid.m_txtNextAbility = Numbered<UILabel>(mid.gameObject, "m_txtNextAbility", 4);
		mid.m_objPanelHelp = Prefabs.Make<Panel_Help>("Panel_Help");
	}
}

public static partial class Prefabs
{
	static readonly string[] s_charModel = { "1.Character_Valery", "2.Character_Bety", "3.Character_Peper", "4.Character_Selletia" };

	// The character models of data/InGame/Character (UI_Status, CharacterImgSetting): blank art named after the model.
	public static void CharacterModels()
	{
		foreach (string c in s_charModel)
			for (int s = 1; s <= 5; s++)
			{
				string name = c + s;
				Resources.Register("data/InGame/Character/" + name, Make<UISprite>(name, m => m.spriteName = name));
			}
	}

	static GameObject s_upgradeInfo;
	public static GameObject UpgradeInfo
	{
		get { return s_upgradeInfo ?? (s_upgradeInfo = Make<Panel_UpGradeInfo>("Panel_UpGradeInfo")); }
	}

	// One skin-gallery strip a character, five buttons each.
	static GameObject[] s_gallery;
	public static GameObject[] Gallery
	{
		get
		{
			if (s_gallery != null) return s_gallery;
			s_gallery = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				int c = i;
				s_gallery[i] = Make<Panel_Gallery>("Panel_Gallery" + (i + 1), p => { p.m_iCharacterIndex = c; p.m_btnGallery = Levels.Numbered<UIButton>(p.gameObject, "m_btnGallery", 5); });
			}
			return s_gallery;
		}
	}
}
