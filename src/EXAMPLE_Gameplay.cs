/*
 * Demo gameplay screen for a turn-based match: on start it decodes the current match's bytes into
 * an EXAMPLE_GameState, or creates a fresh one when the match or its data is null. OnGUI shows the
 * counter. PLAY raises it only on this player's turn, and End Turn sends the serialized state
 * through GP_MultiplayerManager.
 */
using UnityEngine;

public class EXAMPLE_Gameplay : MonoBehaviour
{
	public EXAMPLE_GameState CurrentGameState;

	// Use this for initialization
	void Start () 
	{
		if(GP_MultiplayerManager.Instance != null)
		{
			if(GP_MultiplayerManager.Instance.CurrentTurnBasedMatch != null && GP_MultiplayerManager.Instance.CurrentTurnBasedMatch.Data != null)
			{
				if(ConsoleDisplayer.Instance != null)
				{
					ConsoleDisplayer.Instance.ShowText("Decoding gamestate...");
				}
				// fromBytes reads an Int32, so the match data needs at least four bytes.
				DecodeGameState(GP_MultiplayerManager.Instance.CurrentTurnBasedMatch.Data);
			}
			else
			{
				if(ConsoleDisplayer.Instance != null)
				{
					ConsoleDisplayer.Instance.ShowText("Creating new gamestate !");
				}
				CurrentGameState = new EXAMPLE_GameState();
			}
		}
		else
		{
			Debug.LogError("[EXAMPLE_Gameplay] Can't find GP_MutliplayerManager Instance.");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnGUI()
	{
		if(CurrentGameState != null)
		{
			GUI.Label(new Rect(20f, 20f, Screen.width, Screen.height*0.75f), CurrentGameState.first_number.ToString());
		}
		else
		{
			GUI.Label(new Rect(20f, 20f, Screen.width, Screen.height*0.25f), "NoGameState");
		}

		Rect r1 = new Rect(0.25f*Screen.width, 0.1f*Screen.height, 0.5f*Screen.width, 0.25f*Screen.height);
		if(GUI.Button(r1, "PLAY"))
		{
			Play();
		}

		Rect r3 = new Rect(0.75f*Screen.width, 0.1f*Screen.height, 0.5f*Screen.width, 0.75f*Screen.height);
		if(GUI.Button(r3, "End Turn"))
		{
			if(GP_MultiplayerManager.Instance != null)
			{
				// This sends whatever the state holds, even if PLAY was never pressed; EndTurn
				// chooses the next participant itself.
				GP_MultiplayerManager.Instance.EndTurn(CurrentGameState.toBytes());
			}
		}
	}

	public void Play()
	{
		if(CurrentGameState != null)
		{
			// Off-turn or without an active match, the counter stays unchanged and the console
			// reads TURN ENDED.
			if(GP_MultiplayerManager.Instance.CanPlay())
			{
				CurrentGameState.first_number++;
			}
			else
			{
				if(ConsoleDisplayer.Instance != null)
				{
					ConsoleDisplayer.Instance.ShowText("TURN ENDED");
				}
			}
		}

	}

	public void DecodeGameState(byte[] data)
	{
		CurrentGameState = EXAMPLE_GameState.fromBytes(data);
	}
}
