/*
 * Logs in to Facebook, sends invites, posts the player's score and fetches app scores for a
 * ranking. Call_RankingInfo and RankingCallback empty appFriends and set friend_list_call once
 * results are in, also when logged out or on an error, so a caller polls that flag and then reads
 * the list, sorted from highest score down. Nothing here sets the flag back to false.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class FBManager : MonoBehaviour
{
	public class FriendInfo
	{
		public string id;
		public string name;
		public int score;
	}

	[HideInInspector]
	public List<FriendInfo> appFriends = new List<FriendInfo>();
	[HideInInspector]
	public bool friend_list_call = false;

	void Awake()
	{
		// Init gets no callback, so nothing here waits for it before Login or API calls.
		FB.Init(null);
	}

	public void CallFBLogin()
	{
		FB.Login("publish_actions,user_friends", LoginCallback);
	}

	private void LoginCallback(FBResult result)
	{
		if( result.Error == null && FB.IsLoggedIn )
		{
			// A successful login goes straight to the ranking scene.
			Application.LoadLevel("3.Ranking");
		}
	}

	public void CallFBLogout()
	{
		FB.Logout();
	}

	public void CallAppRequestAsFriendSelector()
	{
		if( FB.IsLoggedIn == false ) return;

		FB.AppRequest("Come and play with me!", "Invite friends", null);
	}

	/// <summary>
	/// 친구 점수 목록, 받으면 friend_list_call 이 true
	/// </summary>
	public void Call_RankingInfo()
	{
		appFriends.Clear();

		if( FB.IsLoggedIn == false )
		{
			friend_list_call = true;
			return;
		}

		FB.API("/app/scores?fields=score,user", Facebook.HttpMethod.GET, RankingCallback, null);
	}

	private void RankingCallback(FBResult result)
	{
		appFriends.Clear();

		if( result.Error == null )
		{
			JSONArray data = JSON.Parse(result.Text)["data"].AsArray;
			// A missing data array leaves the list empty.
			for( int i = 0; data != null && i < data.Count; i++ )
			{
				FriendInfo info = new FriendInfo();
				info.id = data[i]["user"]["id"];
				info.name = data[i]["user"]["name"];
				info.score = data[i]["score"].AsInt;
				appFriends.Add(info);
			}

			// 점수 높은 순
			appFriends.Sort((a, b) => b.score.CompareTo(a.score));
		}

		friend_list_call = true;
	}

	public void SetScore(int score)
	{
		if( FB.IsLoggedIn == false ) return;

		Dictionary<string, string> formData = new Dictionary<string, string>();
		formData["score"] = score.ToString();
		FB.API("/me/scores", Facebook.HttpMethod.POST, null, formData);
	}
}
