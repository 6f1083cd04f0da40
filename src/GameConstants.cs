/*
 * Holds per-game settings edited in the inspector: name, store link, rate and cross-promotion
 * thresholds, ad settings, and leaderboard and achievement ids for each platform. It also holds
 * two runtime flags that other scripts set before gameplay loads. The first instance to wake
 * becomes the static Instance and survives scene loads.
 */
using UnityEngine;

public class GameConstants : MonoBehaviour {

	/// <summary>
	/// The pending-match widget sets this to true and Local_Mode to false before it opens an online
	/// match.
	/// </summary>
	public bool 	LOADED_GAME = true;

	public bool Local_Mode;

	public string 	GameName 			= "Name Of The Game";


	public string 	Get8secUrl 			= "http://get.games.example/NameOfTheGame/";
	
	public int 		DaysUntilRatePopUp 	= 3;
	public int 		SessionCountUntilRatePopUp = 3;
	public int 		GamesPlayedBeforeAskRate = 2;
	
	public int		SessionCountUntilCrossPromo = 4;
	public int 		GamesPlayedBeforeCrossPromo = 2;

	public int 		LowScore			= 5;
	
	/*******************************
	 * ADS - VideCoin
	 ******************************/

	public bool		UseVidCoin;
	public string	VidCoinGameId;
	public string	VidCoinPlacementCodeFreeMoney;
	public string	VidCoinPlacementCodeContinue;
	public int		VidCoinRewardAmount = 150;


	/*******************************
	 * ADS - Unity Ads
	 ******************************/
	public string 	UnityAdsGameId_Android;
	public string 	UnityAdsGameId_IOS;
	public bool 	UnityAdsOnlyOnce;

	public int UnityAdsEveryXRetries = 5;
	public int DaysUntilFirstAd = 2;
	public int SessionCountUntilFirstAd = 3;
	
	
	//Leader Boards
	public string LeaderboardId_Android;
	public string LeaderboardId_IOS;
	
	
	//Achievements
	public string Android_HelloWorld;
	public string Android_Beginner;
	public string Android_Confirmed;
	public string Android_Expert;
	public string Android_Master;
	
	
	public string IOS_HelloWorld;
	public string IOS_Beginner;
	public string IOS_Confirmed;
	public string IOS_Expert;
	public string IOS_Master;
	


	public static GameConstants Instance;
	

	void Awake(){
		if(Instance == null){
			GameConstants.Instance = this;
			
			DontDestroyOnLoad (gameObject);
		}
		else
		{
			// A duplicate from a reloaded scene is removed at once, so only the first instance
			// stays.
			DestroyImmediate(gameObject);
		}
	}

}
