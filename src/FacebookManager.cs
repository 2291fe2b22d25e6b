/*
 * A sign-in leads to a friends request. Its answer becomes playerLeaderBoardList, one twelve-entry
 * PlayerFbData array per friend, and SetCityFriendsUI then sorts those entries into the twelve
 * per-street lists. Logout clears the entries and rebuilds the lists, which leaves them empty.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

// Facebook sign-in and friends' progress. A leaderboard entry is a PlayerFbData[] holding one friend's
// progress per street, from Facebook's answer after sign-in.
public class FacebookManager : MonoBehaviour
{
	public static FacebookManager instance;
	public static bool launchedOnce;
	public static string userId;
	public static int initialFriendsCount;
	/// <summary>
	/// These lists are rebuilt from scratch by SetCityFriendsUI, never added to elsewhere; their
	/// order in its array decides which list is street c.
	/// </summary>
	public static List<PlayerFbData> city1Friends = new List<PlayerFbData>(), city2Friends = new List<PlayerFbData>(), city3Friends = new List<PlayerFbData>(),
		city4Friends = new List<PlayerFbData>(), city5Friends = new List<PlayerFbData>(), city6Friends = new List<PlayerFbData>(),
		city7Friends = new List<PlayerFbData>(), city8Friends = new List<PlayerFbData>(), city9Friends = new List<PlayerFbData>(),
		city10Friends = new List<PlayerFbData>(), city11Friends = new List<PlayerFbData>(), city12Friends = new List<PlayerFbData>();
	public static List<object> playerLeaderBoardList = new List<object>();
	public GameObject likePopup;
	static bool likePopupShown;

	void Awake()
	{
		instance = this;
	}

	public void CallFBLogin(int source)
	{
		// Without a connection, the player sees the no-internet popup and no sign-in starts.
		if (!MenuSystem.CheckInternetConnection())
		{
			MainMenuState.instance.ShowNoInternetPopup();
			return;
		}
		FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, result => OnLoggedIn());
	}

	void OnLoggedIn()
	{
		// Nothing is stored unless the sign-in left a logged-in session.
		if (!FB.IsLoggedIn)
		{
			return;
		}
		userId = AccessToken.CurrentAccessToken.UserId;
		launchedOnce = true;
		GetFriendScore();
		initialFriendsCount = playerLeaderBoardList.Count;
	}

	public void Logout()
	{
		FB.LogOut();
		playerLeaderBoardList.Clear();
		SetCityFriendsUI();
	}

	public void GetFriendScore()
	{
		FB.API("me/friends?fields=first_name,last_name,picture,levels", HttpMethod.GET, OnFriendScore);
	}

	void OnFriendScore(IGraphResult result)
	{
		// The list is cleared first, so each answer replaces the previous friends.
		playerLeaderBoardList.Clear();
		FacebookFriends friends = JsonUtility.FromJson<FacebookFriends>(result.RawResult);
		foreach (FacebookFriend friend in friends.data)
		{
			// Every friend gets all twelve entries; streets past the friend's levels array keep
			// the PlayerFbData defaults, so levels {5, 2} fill only the first two.
			PlayerFbData[] streets = new PlayerFbData[12];
			for (int c = 0; c < streets.Length; c++)
			{
				streets[c] = new PlayerFbData();
				streets[c].firstName = friend.first_name;
				streets[c].lastName = friend.last_name;
				streets[c].profilePicUrl = friend.picture;
				if (c < friend.levels.Length)
				{
					streets[c].levelReached = friend.levels[c];
				}
			}
			playerLeaderBoardList.Add(streets);
		}
		SetCityFriendsUI();
	}

	public void PostScore()
	{
		Debug.Log("Facebook score posted: " + string.Join(",", Global.latestLevelUnlocked));
	}

	public void SetCityFriendsUI()
	{
		List<PlayerFbData>[] cities = { city1Friends, city2Friends, city3Friends, city4Friends, city5Friends, city6Friends, city7Friends, city8Friends, city9Friends, city10Friends, city11Friends, city12Friends };
		for (int c = 0; c < cities.Length; c++)
		{
			cities[c].Clear();
			foreach (object entry in playerLeaderBoardList)
			{
				PlayerFbData friend = ((PlayerFbData[])entry)[c];
				// A friend appears on a street's list only when their level there is above zero.
				if (friend.levelReached > 0)
				{
					cities[c].Add(friend);
				}
			}
		}
	}

	// Asks a signed-in player who has not liked the page yet, once a run.
	public void CheckFacebookLikedPopup()
	{
		if (FB.IsLoggedIn && !StoreMenuState.isFBPageLiked && !likePopupShown)
		{
			// The static flag limits the popup to once per run.
			likePopupShown = true;
			likePopup.SetActive(true);
		}
	}

	public void CloseLikePopup()
	{
		likePopup.SetActive(false);
	}
}
