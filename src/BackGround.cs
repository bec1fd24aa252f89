/*
 * Builds the in-game background map and sets its two scene lights from one map index, then runs a
 * hell-gate transition on request. Start picks the index from the game mode, instantiates the map
 * prefab and textures it, and colours the lights. In stage zero a second copy of the map is made
 * as an overlay. MapMoveStart shows that overlay, slides it back and, after a half-second
 * coroutine, retextures the main map to the next hell-gate area while Update fades the overlay
 * out. MapMoveStop then resets the overlay to that same area and advances the shared hell-gate
 * index, so the two calls must alternate.
 */
using UnityEngine;
using System.Collections;

public class BackGround : MonoBehaviour
{
    /// <summary>
    /// LightSetting writes the Light colour of elements 0 and 1, so this array needs at least two
    /// entries, each with a Light component.
    /// </summary>
    public GameObject[] m_objLight;           // 라이트.

    // 데이타 경로.
    private const string DATA_SNOW_EFFECT = "data/InGame/Effect/snow10";
    private const string DATA_TEXTURE = "data/Texture/";
    private const string DATA_MAP = "data/InGame/BackGround/Stage";

    private UserSaveData userData;       // 유저데이타 제어 클래스.
    private SoundManager soundManager;   // 사운드 매니저 클래스.
    
    /// <summary>
    /// Only created in the stage-zero branch of MapSetting; MapMoveStart, MapMoveStop and
    /// MapAlphaCheck all depend on it existing.
    /// </summary>
    private GameObject m_objMap1;             // 맵1.
    private GameObject m_objMap2;             // 맵2.
    /// <summary>
    /// Material arrays of the two maps; slot 0 always takes a "_02" texture and slot 1 the matching
    /// "_01" texture.
    /// </summary>
    private Material[] m_mtsMap1;             // 맵1 머테리얼.
    private Material[] m_mtsMap2;             // 맵2 머테리얼.

    /// <summary>
    /// Replaced in MapSetting by the overlay map's spawn position; MapMoveStop snaps the overlay
    /// back here after each slide.
    /// </summary>
    private Vector3 m_vMapPos = new Vector3( 0, 0, 0 );          // 초기 맵 위치.
    /// <summary>
    /// Target of the slide tween in MapMoveStart; only z differs from the default start position,
    /// so the overlay moves 16 units along -z.
    /// </summary>
    private Vector3 m_vMapMovePos = new Vector3( 0, 0, -16 );    // 이동 맵 위치.
    /// <summary>
    /// Reset to 1 by MapMoveStart and lowered by MapAlphaCheck while m_bMapMove is true.
    /// </summary>
    private float m_fMapAlpha = 1.0f;                            // 맵 알파 값.

    private bool m_bMapMove;                                     // 스테이지 맵 움직임 확인.
    private Shader m_ShaderNormal;                               // 일반 쉐이더.
    private Shader m_ShaderMove;                                 // 이동 쉐이더.

    /// <summary>
    /// Index shared by the coroutine and MapMoveStop into both HellGate name arrays; MapMoveStop
    /// wraps it, so it runs 1, 2, 0, 1 and so on.
    /// </summary>
    private int m_iHellGateMapIndex = 1;    // 이동 맵 인덱스. 1은 2부터 시작해서.
    private int m_iHellGateMapNum = 3;      // 이동 맵 개수.
    private string[] m_strHellGate01 = new string[3] { "HellGatemap_01_1", "HellGatemap_01_2", "HellGatemap_01_3" };
    private string[] m_strHellGate02 = new string[3] { "HellGatemap_02_1", "HellGatemap_02_2", "HellGatemap_02_3" };

    /// <summary>
    /// Indexed by the map index 0 to 6; entry 0 is the hell-gate map, so hell-gate mode's fixed
    /// index 0 also resolves here.
    /// </summary>
    private string[] m_strStory01 = new string[7] { "HellGatemap_01_1", "map1_01", "map2_01", "map3_01", "map4_01", "map5_01", "map6_01" };
    private string[] m_strStory02 = new string[7] { "HellGatemap_02_1", "map1_02", "map2_02", "map3_02", "map4_02", "map5_02", "map6_02" };

    //-------------------------------------------------------------------------------------
    // 시 작.
    //-------------------------------------------------------------------------------------
    private void Awake()
    {
        this.userData = GlobalData.instance.userData;
        this.soundManager = GlobalData.instance.soundManager;
    }

    //-------------------------------------------------------------------------------------
    // 초기 설정.
    //-------------------------------------------------------------------------------------
    private void Start()
    {
        // The two shaders are looked up by name once and swapped onto the overlay's materials:
        // "Move" while it slides and fades, "Normal" after it stops.
        this.m_ShaderNormal = Shader.Find("Sprite/Vertex Colored, Fast");
        this.m_ShaderMove = Shader.Find("Mobile/Transparent/Vertex Color");

        int iIndex = 0;
        // Hell-gate mode always uses map and light index 0; any other mode uses the player's
        // selected map.
        if( this.userData.m_eGameMode == eGameMode.HellGate )
        {
            // 지옥문 모드 맵 셋팅.
            iIndex = 0;
        }
        else
        {
            // 스테이지 모드 맵 셋팅.
            iIndex = this.userData.m_iSelectMapIndex;
        }
        // Both setters take the same index, so the map textures and the light colours stay paired.
        this.MapSetting( iIndex );
        this.LightSetting( iIndex );
    }
    
    //-------------------------------------------------------------------------------------
    // 업데이트.
    //-------------------------------------------------------------------------------------
    private void Update()
    {
        this.MapAlphaCheck();
    }

    //-------------------------------------------------------------------------------------
    // 맵 셋팅.
    //-------------------------------------------------------------------------------------
    private void MapSetting( int iIndex )
    {
        // Stage index 0 builds the two-map hell-gate setup; any other stage builds one map
        // textured from the story arrays.
        if( this.userData.m_iStageIndex == 0 )
        {
            // Both maps come from the same prefab: map 1 stays as the visible area, and map 2 is
            // the overlay that slides and fades during a transition.
            this.m_objMap1 = Instantiate( Resources.Load(DATA_MAP) ) as GameObject;
            this.m_objMap1.transform.parent = this.transform;
            this.m_objMap2 = Instantiate( Resources.Load(DATA_MAP) ) as GameObject;
            this.m_objMap2.transform.parent = this.transform;

            this.m_mtsMap1 = m_objMap1.renderer.materials;
            this.m_mtsMap2 = m_objMap2.renderer.materials;
            // The overlay's spawn position is saved before it is hidden, so MapMoveStop can return
            // it here.
            this.m_vMapPos = this.m_objMap2.transform.position;

            // The overlay stays hidden until MapMoveStart shows it.
            this.m_objMap2.SetActive( false );
        }
        else
        {
            GameObject obj = Instantiate( Resources.Load(DATA_MAP) ) as GameObject;
            obj.transform.parent = this.transform;

            this.m_mtsMap1 = obj.renderer.materials;
            // With index 2, slot 0 gets DATA_TEXTURE+"map2_02" and slot 1 gets
            // DATA_TEXTURE+"map2_01".
            this.m_mtsMap1[0].mainTexture = Resources.Load(DATA_TEXTURE+this.m_strStory02[iIndex], typeof(Texture)) as Texture;
            this.m_mtsMap1[1].mainTexture = Resources.Load(DATA_TEXTURE+this.m_strStory01[iIndex], typeof(Texture)) as Texture;

            // Only index 5 adds the snow effect; it is parented under the map object so it moves
            // and is destroyed with it.
            if( iIndex == 5 )
            {
                // 암하르식당.
                GameObject objSnow = Instantiate( Resources.Load(DATA_SNOW_EFFECT) ) as GameObject;
                objSnow.transform.parent = obj.transform;
            }
        }
    }

    //-------------------------------------------------------------------------------------
    // 라이트 셋팅.
    //-------------------------------------------------------------------------------------
    private void LightSetting( int iIndex )
    {
        // An index outside 0 to 6 matches no case and leaves both lights with the colours they
        // already had.
        switch( iIndex )
        {
        case 0:
            // 지옥문.
            this.m_objLight[0].light.color = new Color( 0.0392f, 0.0627f, 0.2392f, 1.0f );
            this.m_objLight[1].light.color = new Color( 0.7098f, 0.3843f, 0.4352f, 1.0f );
            break;
        case 1:
            // 발사전지기시.
            this.m_objLight[0].light.color = new Color( 0.3137f, 0.7176f, 0.7764f, 1.0f );
            this.m_objLight[1].light.color = new Color( 0.4274f, 0.5294f, 0.6117f, 1.0f );
            break;
        case 2:
            // 발사기지변기.
            this.m_objLight[0].light.color = new Color( 0.4862f, 0.6313f, 0.596f, 1.0f );
            this.m_objLight[1].light.color = new Color( 0.2039f, 0.2156f, 0.2941f, 1.0f );
            break;
        // Cases 2 and 3 use identical colours, as do cases 4 and 5.
        case 3:
            // 발사기지변기.
            this.m_objLight[0].light.color = new Color( 0.4862f, 0.6313f, 0.596f, 1.0f );
            this.m_objLight[1].light.color = new Color( 0.2039f, 0.2156f, 0.2941f, 1.0f );
            break;
        case 4:
            // 암하르연공장.
            this.m_objLight[0].light.color = new Color( 0.4274f, 0.3725f, 0.3725f, 1.0f );
            this.m_objLight[1].light.color = new Color( 0.2784f, 0.4666f, 0.4862f, 1.0f );
            break;
        case 5:
            // 암하르식당.
            this.m_objLight[0].light.color = new Color( 0.4274f, 0.3725f, 0.3725f, 1.0f );
            this.m_objLight[1].light.color = new Color( 0.2784f, 0.4666f, 0.4862f, 1.0f );
            break;
        case 6:
            // 암하르지하공동묘지.
            this.m_objLight[0].light.color = new Color( 0.8588f, 0.7764f, 0.7764f, 1.0f );
            this.m_objLight[1].light.color = new Color( 0.2784f, 0.4666f, 0.4862f, 1.0f );
            break;
        }
    }

    //-------------------------------------------------------------------------------------
    // 맵 이동 스타트.
    //-------------------------------------------------------------------------------------
    public void MapMoveStart()
    {
        this.soundManager.PlayOneShot( eSound.CharacterStep );

        // The overlay is shown and given the move shader before it is tinted, so the tint and the
        // later alpha fade act on that shader.
        this.m_objMap2.SetActive( true );
        this.m_mtsMap2[0].shader = this.m_ShaderMove;
        this.m_mtsMap2[1].shader = this.m_ShaderMove;
        this.m_fMapAlpha = 1.0f;
        // Grey tint at full alpha; MapAlphaCheck keeps these RGB values and lowers only the alpha.
        this.m_objMap2.renderer.material.color = new Color( 0.58823f, 0.58823f, 0.58823f, 1.0f );

        // Linear slide to m_vMapMovePos over 0.9 seconds with no delay or loop.
        iTween.MoveTo( this.m_objMap2, iTween.Hash(
            "x", this.m_vMapMovePos.x, "y", this.m_vMapMovePos.y, "z", this.m_vMapMovePos.z,
            "easeType", "linear", "loopType","none", "time", 0.9f, "delay", 0
        ));

        // The main map's retexture and the fade begin half a second after the slide starts.
        this.StartCoroutine( this.MapAlphaDownStart() );
    }

    //-------------------------------------------------------------------------------------
    // 맵 이동 정지.
    //-------------------------------------------------------------------------------------
    public void MapMoveStop()
    {
        // Clearing the flag first stops MapAlphaCheck from touching the overlay's colour.
        this.m_bMapMove = false;
        this.m_objMap2.transform.position = this.m_vMapPos;
        this.m_mtsMap2[0].shader = this.m_ShaderNormal;
        this.m_mtsMap2[1].shader = this.m_ShaderNormal;
        // Loads the same index the coroutine gave the main map, so the hidden overlay matches what
        // is now on screen for the next transition.
        this.m_mtsMap2[0].mainTexture = Resources.Load(DATA_TEXTURE+this.m_strHellGate02[this.m_iHellGateMapIndex], typeof(Texture)) as Texture;
        this.m_mtsMap2[1].mainTexture = Resources.Load(DATA_TEXTURE+this.m_strHellGate01[this.m_iHellGateMapIndex], typeof(Texture)) as Texture;

        this.m_objMap2.SetActive( false );

        // With 3 maps the index wraps: after 2 it becomes 0.
        this.m_iHellGateMapIndex++;
        if( this.m_iHellGateMapIndex >= this.m_iHellGateMapNum )
            this.m_iHellGateMapIndex = 0;
    }

    //-------------------------------------------------------------------------------------
    // 맵 알파 비젼.
    //-------------------------------------------------------------------------------------
    private IEnumerator MapAlphaDownStart()
    {
        // After this wait the fade starts. At 2 units per second the alpha drops from 1 to 0 at
        // about 1.0 seconds after MapMoveStart, just after the 0.9-second slide ends.
        yield return new WaitForSeconds( 0.5f );

        this.m_bMapMove = true;
        // Retextures the main map to the hell-gate area at the current index, with the same slot
        // pairing as MapSetting.
        this.m_mtsMap1[0].mainTexture = Resources.Load(DATA_TEXTURE+this.m_strHellGate02[this.m_iHellGateMapIndex], typeof(Texture)) as Texture;
        this.m_mtsMap1[1].mainTexture = Resources.Load(DATA_TEXTURE+this.m_strHellGate01[this.m_iHellGateMapIndex], typeof(Texture)) as Texture;
    }
    
    //-------------------------------------------------------------------------------------
    // 맵 알파 확인.
    //-------------------------------------------------------------------------------------
    private void MapAlphaCheck()
    {
        if( this.m_bMapMove == false )
            return;

        // For example, at 60 fps each frame subtracts about 0.033. The alpha keeps falling every
        // frame until MapMoveStop clears m_bMapMove.
        this.m_fMapAlpha -= Time.deltaTime * 2.0f;
        this.m_objMap2.renderer.material.color = new Color( 0.58823f, 0.58823f, 0.58823f, m_fMapAlpha );
    }
}
