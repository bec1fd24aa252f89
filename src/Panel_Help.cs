using UnityEngine;

/// <summary>
/// 도움말 팝업
/// </summary>
public class Panel_Help : MonoBehaviour
{
    public UILabel m_txtDes1;           // 1번 설명 텍스트

    public UILabel m_txtDes2;           // 2번 설명 텍스트

    public UILabel m_txtDes3;           // 3번 설명 텍스트

    public UILabel m_txtDes4;           // 4번 설명 텍스트

    private void Start()
    {
        m_txtDes1.text = GlobalData.instance.stringData.GetGunUpgradeHelpLine1();
        m_txtDes2.text = GlobalData.instance.stringData.GetGunUpgradeHelpLine2();
        m_txtDes3.text = GlobalData.instance.stringData.GetGunUpgradeHelpLine3();
        m_txtDes4.text = GlobalData.instance.stringData.GetGunUpgradeHelpLine4();
    }

    private void Update()
    {
        if (Input.GetButton("Fire1"))
        {
            Destroy(gameObject);
        }
    }
}
