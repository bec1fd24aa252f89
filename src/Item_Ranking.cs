/*
 * Fills one ranking row. The top three ranks get a rank sprite and a medal, and other ranks get a
 * number label. The player's Facebook profile picture is then requested asynchronously and handed
 * to the user icon when it arrives.
 */
using UnityEngine;

public class Item_Ranking : MonoBehaviour
{
    public UserIcon m_UserIcon;

    public UISprite m_togRank;
    public UISprite m_togRankMark;

    public UILabel m_txtName;
    public UILabel m_txtRank;
    public UILabel m_txtScore;

    private string[] m_strRankName =
    {
        "rk_list_rk01_txt", "rk_list_rk02_txt", "rk_list_rk03_txt"
    };

    private string[] m_strRankMarkName =
    {
        "rk_list_medal01", "rk_list_medal02", "rk_list_medal03"
    };
	
    /// <summary>
    /// 랭킹 정보
    /// </summary>
    public void SetInfo(int rank, int score, string name, string id)
    {
        // Rank is 1-based: rank 2 uses index 1, which gives rk_list_rk02_txt and rk_list_medal02.
        // The element that is not needed is destroyed rather than hidden.
        if (rank <= 3)
        {
            TextRankHide();
            m_togRank.spriteName = m_strRankName[rank - 1];
            m_togRankMark.spriteName = m_strRankMarkName[rank - 1];
        }
        else
        {
            ImageRankHide();
            m_txtRank.text = rank.ToString();
            m_togRankMark.gameObject.SetActive(false);
        }
        
        m_txtName.text = name;
        m_txtScore.text = score.ToString();
        
        //Facebook
        string query = "/" + id + "/picture";
        // Requests the Graph API path /{id}/picture; the response arrives later in
        // CallBack_Picture.
        FB.API(query, Facebook.HttpMethod.GET, CallBack_Picture, null);
    }

    private void CallBack_Picture(FBResult result)
    {
        if(result.Error == null)
        {
            // Response text that starts with "GIF", or is empty, gives a null image; otherwise the
            // returned texture is used. On an error the icon is left unchanged.
            if (result.Text != null && result.Text.Length >= 3 && result.Text[0] == 'G' && result.Text[1] == 'I' && result.Text[2] == 'F') 
            { 
                m_UserIcon.SetImage(null); 
            } 
            else
            {
                if(string.IsNullOrEmpty(result.Text))
                {
                    m_UserIcon.SetImage(null);
                }
                else
                {
                    m_UserIcon.SetImage(result.Texture);
                }
            }
        }
    }

    /// <summary>
    /// 이미지 숨기기
    /// </summary>
    private void ImageRankHide()
    {
        Destroy(m_togRank.gameObject);
    }

    /// <summary>
    /// 텍스트 숨기기
    /// </summary>
    private void TextRankHide()
    {
        Destroy(m_txtRank.gameObject);    
    }
}
