using UnityEngine;
using System.Collections;
using System;

public class ServerData : MonoBehaviour
{
    private const string SEND_KEY = "wizgfg";       //서버 전송시 사용할 POST Key
    private const string D_KEY = "YOUR_DECODE_KEY";       //인, 디코딩시 사용할 키
    private const string E_KEY = "YOUR_ENCODE_KEY";

    private static string URL_SEVER { get { return Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:5080/"; } }

    private const string URL_PURCHASE = "payment_gfg/verify";
    private const string URL_CASH_USE = "payment_gfg/cash_use";
    private const string URL_COIN_USE = "payment_gfg/coin_use";


    private const string URL_VERSION_CHECK = "game_info_gfg/client_info";
    

    //Return Keys
    private const string KEY_RESULT = "result";
    private const string KEY_ERROR = "error_code";
    private const string KEY_SUCCESS = "SUCCESS";
    private const string KEY_FAIL = "FAIL";


    private const string KEY_USER_ID = "user_id";				//유저 ID값
	private const string KEY_NATION_ID = "user_nation";			//유저 국가정보

    private const string KEY_CASH = "cash";
    private const string KEY_CASH_PRODUCT_ID = "cash_product_id";
    private const string KEY_SHOP_ID = "shop_id";
    private const string KEY_RESPONSEDATA = "response_data";
    private const string KEY_SIGNATURE = "signature";
    private const string KEY_RECEIPT = "receipt";

    private const string KEY_ITEM_ID = "item_id";
    private const string KEY_USE_CASH = "use_cash";
    private const string KEY_USE_COIN = "use_coin";


    private const string KEY_ANDROID_VER = "gfg_android_ver_info";
    private const string KEY_IOS_VER = "gfg_ios_ver_info";
	private const string KEY_ANDROID_URL = "gfg_android_url";
    private const string KEY_IOS_URL = "gfg_ios_url";
    

    private enum eRevResult
    {
        version_check,
        purchase,

        cash_use,
        coin_use,
    }

    //여러 응답 결과를 처리하기 위한 코루틴
    IEnumerator WaitingForResponse(WWW www, eRevResult eResult)
    {     
        yield return www;

        // check for errors
        if (www.error == null)
        {
            string data = DecodingData(www.text, D_KEY);
            
            switch (eResult)
            {
                case eRevResult.version_check:
                    Rev_VersionCheck(data);
                    break;
                case eRevResult.purchase:
                    Rev_Pruchase(data);
                    break;

                case eRevResult.cash_use:
                    Rev_CashUse(data);
                    break;
                case eRevResult.coin_use:
                    Rev_CoinUse(data);
                    break;
            }
        }
        else
        {
            GlobalData.instance.purchaseManager.DelayBoxDestory();
            string message = GlobalData.instance.stringData.GetErrorServerDefault();
            GlobalData.instance.userData.MsgBoxOneBtn(eOneBtnMsgBox.NormalMessage, message, string.Empty, 0, 0);
        }
        www.Dispose();
    }

    void Rev_VersionCheck(string data)
    {
        SimpleJSON.JSONNode jNode = SimpleJSON.JSON.Parse(data);

        string result = jNode[KEY_RESULT];
        if (result.Equals(KEY_SUCCESS))
        {

#if UNITY_IPHONE
            GlobalData.instance.userData.m_strServerVersion = jNode[KEY_IOS_VER];
            GlobalData.instance.userData.m_strStoreUrl = jNode[KEY_IOS_URL];
#else
            GlobalData.instance.userData.m_strServerVersion = jNode[KEY_ANDROID_VER];
            GlobalData.instance.userData.m_strStoreUrl = jNode[KEY_ANDROID_URL];
#endif
            GlobalData.instance.userData.VersionCheck();
        }
    }
    void Rev_Pruchase(string data)
    {
        SimpleJSON.JSONNode jNode = SimpleJSON.JSON.Parse(data);
        
        string result = jNode[KEY_RESULT];
        if (result.Equals(KEY_SUCCESS))
        {

            string product_id = jNode[KEY_CASH_PRODUCT_ID];
            GlobalData.instance.purchaseManager.consumeProduct(product_id);
            GlobalData.instance.purchaseManager.PurchaseSuccess();

            int cash = jNode[KEY_CASH].AsInt;
            GlobalData.instance.saveData.Purchase_Jewel(cash);
        }
        else
        {
            string product_id = jNode[KEY_CASH_PRODUCT_ID];
            GlobalData.instance.purchaseManager.consumeProduct(product_id);
            GlobalData.instance.purchaseManager.PurchaseFail();
        }

    }
    void Rev_CashUse(string data)
    {

    }
    void Rev_CoinUse(string data)
    {

    }

    public void Send_VersionCheck()
    {
        string url = URL_SEVER + URL_VERSION_CHECK;
        StartCoroutine(WaitingForResponse(new WWW(url), eRevResult.version_check));
    }

    public void Send_Pruchase(int shop_id, string product_id, string response_data, string signature, string receipt)
    {
        string json = string.Empty;
        json += "user_id=" + GlobalData.instance.user_id + "&";
        json += "user_nation=" + GlobalData.instance.user_nation + "&";
        json += "shop_id=" + shop_id.ToString() + "&";
        json += "cash_product_id=" + product_id + "&";

        string encValue = EncodingData(json, E_KEY);

        // WWW 폼 생성
        WWWForm form = new WWWForm();
        // 폼 관련 변수 추가
        form.AddField(SEND_KEY, encValue);
        // 폼 관련 변수 추가

        if (shop_id == 1)
        {
            form.AddField(KEY_RESPONSEDATA, response_data);
            form.AddField(KEY_SIGNATURE, signature);
        }
        else
        {
            form.AddField(KEY_RECEIPT, receipt);
        }
        
        
        string url = URL_SEVER + URL_PURCHASE;
        StartCoroutine(WaitingForResponse(new WWW(url, form), eRevResult.purchase));

    }



    public void Send_CashUse(string item_id, int use_cash)
    {
        string json = string.Empty;
        json += "user_id=" + GlobalData.instance.user_id + "&";
        json += "user_nation=" + GlobalData.instance.user_nation + "&";
        json += "item_id=" + item_id + "&";
        json += "use_cash=" + use_cash.ToString();

        string encValue = EncodingData(json, E_KEY);

        // WWW 폼 생성
        WWWForm form = new WWWForm();
        // 폼 관련 변수 추가
        form.AddField(SEND_KEY, encValue);

        string url = URL_SEVER + URL_CASH_USE;
        StartCoroutine(WaitingForResponse(new WWW(url, form), eRevResult.cash_use));
    }

    public void Send_CoinUse(string item_id, int use_coin)
    {
        string json = string.Empty;
        json += "user_id=" + GlobalData.instance.user_id + "&";
        json += "user_nation=" + GlobalData.instance.user_nation + "&";
        json += "item_id=" + item_id + "&";
        json += "use_coin=" + use_coin.ToString();

        string encValue = EncodingData(json, E_KEY);

        // WWW 폼 생성
        WWWForm form = new WWWForm();
        // 폼 관련 변수 추가
        form.AddField(SEND_KEY, encValue);

        string url = URL_SEVER + URL_COIN_USE;
        StartCoroutine(WaitingForResponse(new WWW(url, form), eRevResult.coin_use));
    }


    public string DecodingData(string json, string key)
    {

        byte[] contentBytes = Convert.FromBase64String(json);

        byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key);

        int contentLength = contentBytes.Length;
        int keyLengthTemp = keyBytes.Length - 1;
        int pos = 0, keyPos = 0;
        while (pos < contentLength)
        {
            contentBytes[pos] ^= keyBytes[keyPos];

            if (keyPos == keyLengthTemp)
            {
                keyPos = -1;
            }
            pos++;
            keyPos++;
        }

        return System.Text.Encoding.UTF8.GetString(contentBytes);
    }

    public string EncodingData(string json, string key)
    {
        byte[] contentBytes = System.Text.Encoding.UTF8.GetBytes(json);

        byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key);

        int contentLength = contentBytes.Length;
        int keyLengthTemp = keyBytes.Length - 1;
        int pos = 0, keyPos = 0;

        while (pos < contentLength)
        {
            contentBytes[pos] ^= keyBytes[keyPos];

            if (keyPos == keyLengthTemp)
            {
                keyPos = -1;
            }

            pos++;
            keyPos++;
        }

        return Convert.ToBase64String(contentBytes);
    }
}
