// "InGame": the player with camera and gun, the spawner with its six points and enemy/boss prefabs, the HUD,
// the background and the result manager; the prefabs the in-game scripts load by path are registered here.
using System;
using UnityEngine;

public static partial class Levels
{
	static readonly string[] s_strCharUI = { "1.UI_Valery", "2.UI_Bety", "3.UI_Peper", "4.UI_Selletia" };
	static readonly string[] s_strGuns = { "1.ValeryGun", "2.BetyGun", "3.PaperGun", "4.SelletiaGun" };

	[Level("InGame")]
	static void InGame()
	{
		for (int c = 0; c < 4; c++)
			for (int i = 1; i <= 5; i++)
			{
				Resources.Register("data/InGame/Gun/" + s_strGuns[c] + i, Prefabs.Gun);
				Resources.Register("data/InGame/CharUI/" + s_strCharUI[c] + i, Prefabs.CharUI);
			}
		Prefabs.CharacterModels();
		Resources.Register("data/InGame/BackGround/Stage", Prefabs.StageMap);
		Resources.Register("data/InGame/Object/AmmoBox", Prefabs.AmmoBox);
		Resources.Register("data/InGame/Panel_Pause", Prefabs.Pause);

		GameObject root = UIRoot();
		ResultManager result = new GameObject("ResultManager").AddComponent<ResultManager>();
		result.m_UIRoot = root;
		result.m_objResult = Prefabs.Make<Panel_Result>("Panel_Result", p =>
		{
			p.m_objTicketPurchase = Prefabs.TicketPurchase;
			p.m_objLoading = Prefabs.Loading;
		});
		result.m_objClearBar = Engine.Prefab("ClearBar");
		result.m_objFailBar = Engine.Prefab("FailBar");

		GameObject objPlayer = new GameObject("Player");
		objPlayer.transform.position = new Vector3(0, 0, -17);
		objPlayer.AddComponent<Animation>();
		Player player = objPlayer.AddComponent<Player>();
		objPlayer.AddComponent<PartsAbilityPlayer>();
		player.m_ResultManager = result;
		player.m_objPanelContinue = Prefabs.Make<Panel_Continue>("Panel_Continue");
		Camera cam = Add<Camera>(objPlayer, "Main Camera");
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0, 1.2f, 0);
		cam.gameObject.AddComponent<FPSCamera>();
		new GameObject("BG Camera").AddComponent<Camera>();

		BackGround bg = new GameObject("BackGround").AddComponent<BackGround>();
		bg.m_objLight = new[] { Add<Light>(bg.gameObject, "Light1").gameObject, Add<Light>(bg.gameObject, "Light2").gameObject };

		NpcRespawn respawn = new GameObject("NpcRespawn").AddComponent<NpcRespawn>();
		respawn.m_ResultManager = result;
		respawn.m_scriptPlayer = player;
		respawn.m_scriptBackGround = bg;
		respawn.m_trsRespawn = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			respawn.m_trsRespawn[i] = new GameObject((i + 1) + "Position").transform;
			respawn.m_trsRespawn[i].parent = respawn.transform;
			respawn.m_trsRespawn[i].position = new Vector3(-5 + 2 * i, 0, 12);
		}
		respawn.m_objPanel_ItemGift = Prefabs.ItemGift;
		respawn.m_objNpc = Prefabs.Npcs;

		UI_LeftInfo left = Add<UI_LeftInfo>(root, "UI_LeftInfo");
		left.m_objPanelEveryPlayMenu = Prefabs.EveryPlayMenu;
		UI_MiddleInfo middle = Add<UI_MiddleInfo>(root, "UI_MiddleInfo");
		middle.m_objEspOnPrefab = Engine.Prefab("EspOn");
		middle.m_objEspModeGage = Prefabs.Make<EspModeGage>("EspModeGage");
		middle.m_scriptNpcRespawn = respawn;
		middle.m_prgESPBar = Add<UIProgressBar>(middle.gameObject, "m_prgESPBar");
		middle.m_prgESPBar.value = 0;
		Add<UI_RightInfo>(root, "UI_RightInfo").m_Player = player;
	}
}

public static partial class Prefabs
{
	static GameObject s_gun, s_charUI, s_stageMap, s_ammoBox;
	static GameObject[] s_npcs, s_effects;

	// A child of a prefab asset, placed locally.
	public static GameObject Part(GameObject parent, string name, Vector3 pos)
	{
		GameObject go = Engine.Prefab(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = pos;
		return go;
	}

	static SphereCollider Sphere(GameObject go, string tag, Vector3 center, float radius)
	{
		SphereCollider s = go.AddComponent<SphereCollider>();
		s.tag = tag;
		s.center = center;
		s.radius = radius;
		return s;
	}

	// Weapon + Shooter (projectile, crosshair, muzzle flash) + bone animation + audio on one object.
	public static GameObject Gun
	{
		get
		{
			return s_gun ?? (s_gun = Make<Shooter>("Gun", s =>
			{
				s.gameObject.AddComponent<Weapon>();
				s.gameObject.AddComponent<AudioSource>();
				s.gameObject.AddComponent<SmoothMoves.BoneAnimation>();
				s.m_objProjectilePrefab = Make<Projectile>("Projectile");
				s.m_objCrosshairPrefab = Make<Crosshair>("Crosshair");
				s.m_objMuzzleFlashPrefab = Make<Renderer>("MuzzleFlash", r => r.gameObject.AddComponent<MuzzleFlash>());
				s.m_objReloadBtnEfPrefab = Engine.Prefab("ReloadBtnEf");
			}));
		}
	}

	public static GameObject CharUI { get { return s_charUI ?? (s_charUI = Make<CharAni>("CharUI")); } }

	public static GameObject StageMap
	{
		get { return s_stageMap ?? (s_stageMap = Make<Renderer>("Stage", r => r.materials = new[] { new Material(), new Material() })); }
	}

	public static GameObject AmmoBox
	{
		get
		{
			if (s_ammoBox != null) return s_ammoBox;
			s_ammoBox = Engine.Prefab("AmmoBox");
			s_ammoBox.transform.position = new Vector3(0, 1, 0);
			GameObject box = Part(s_ammoBox, "Box", Vector3.zero);
			box.AddComponent<ProvisionBox>();
			Sphere(box, "Untagged", Vector3.zero, 0.5f);
			return s_ammoBox;
		}
	}

	// One prefab per eGameEf, in enum order (GameEffect indexes by the enum value).
	public static GameObject[] Effects
	{
		get
		{
			if (s_effects != null) return s_effects;
			string[] names = Enum.GetNames(typeof(eGameEf));
			s_effects = new GameObject[names.Length];
			for (int i = 0; i < names.Length; i++) s_effects[i] = Engine.Prefab(names[i]);
			return s_effects;
		}
	}

	// NpcRespawn.m_objNpc: 0-7 the eight enemy kinds (npcdata iMeshIndex), 8-12 the bosses (bossdata iPrefabIndex).
	public static GameObject[] Npcs
	{
		get
		{
			if (s_npcs != null) return s_npcs;
			s_npcs = new GameObject[13];
			Type[] kinds = { typeof(NpcType1), typeof(NpcType2), typeof(NpcType3), typeof(NpcType4), typeof(NpcType5), typeof(NpcType6), typeof(NpcType7), typeof(NpcType8) };
			for (int i = 0; i < 8; i++) s_npcs[i] = Npc(i + 1, kinds[i]);
			eBossType[] bossTypes = { eBossType.Stand, eBossType.Move, eBossType.Warp, eBossType.Shot, eBossType.Move };
			for (int i = 0; i < 5; i++) s_npcs[8 + i] = Boss(i, bossTypes[i]);
			return s_npcs;
		}
	}

	static GameObject Npc(int type, Type kind)
	{
		GameObject go = Make<NpcManager>("Npc" + type, m =>
		{
			m.m_fAttackFrame = 1f;
			m.m_fAttackDamageFrame = 0.5f;
			m.m_eAttackType = type % 2 == 0 ? eAttackType.Sword : eAttackType.Punch;
			m.m_objHeadTarget = Part(m.gameObject, "Head", new Vector3(0, 1.9f, 0));
			Sphere(m.m_objHeadTarget, "Body", Vector3.zero, 0.3f);
			m.m_objMesh = Part(m.gameObject, "Mesh", Vector3.zero);
			m.m_objMesh.AddComponent<Renderer>();
			m.m_objBodyTarget = Part(m.gameObject, "BodyTarget", new Vector3(0, 1, 0));
			m.m_objHand = Part(m.gameObject, "Hand", new Vector3(0.5f, 1.2f, 0));
			m.m_objRockPrefab = Make<Rock>("Rock", r => { r.m_bRotation = true; Sphere(r.gameObject, "Body", Vector3.zero, 0.4f); });
		});
		go.AddComponent<NpcGData>();
		go.AddComponent(kind);
		go.AddComponent<NpcAni>();
		go.AddComponent<PartsAbilityMonster>().m_objBody = go.GetComponent<NpcManager>().m_objBodyTarget;
		go.AddComponent<Animation>();
		Sphere(go, "Body", new Vector3(0, 1, 0), 0.6f);
		return go;
	}

	static GameObject Boss(int index, eBossType type)
	{
		GameObject go = Make<BossManager>("Boss" + (index + 1), b =>
		{
			b.m_eBossType = type;
			b.m_objHitPoint = Part(b.gameObject, "HitPoint", new Vector3(0, 2.5f, -1.5f));
			Sphere(b.m_objHitPoint, "Boss_Body", Vector3.zero, 0.5f);
		});
		go.transform.position = new Vector3(0, 0, 8);
		BossDirect direct = go.AddComponent<BossDirect>();
		direct.m_iBossIndex = index;
		direct.m_objNamePrefab = Make<UILabel>("BossName");
		direct.m_objTargetNamePrefab = Make<UISprite>("TargetName");
		go.AddComponent<NpcGData>();
		PartsAbilityMonster parts = go.AddComponent<PartsAbilityMonster>();
		parts.m_bBoss = true;
		parts.m_objBody = go;
		go.AddComponent<Animation>();
		Sphere(go, "Boss_Body", new Vector3(0, 2, 0), 1.5f);
		BossStaging(go, index);
		return go;
	}
}
