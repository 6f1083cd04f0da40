/*
 * End-of-match panel. The ShowScreen variants store a GameState, fill in player names and
 * pictures, and choose which result banner to show. For a finished match the scores count up from
 * zero in Update. Online outcomes are decided against the locally signed-in player by re-reading
 * the match data. Partial variants show only player 1's score and hide the buttons until the
 * second turn exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelEndGame : UIPanel {
	public static UIPanelEndGame Instance;

	private GameState m_DisplayedResult;

	public float AnimationDuration = 3f;

	public AudioClip m_WinSound;

	public Image m_P1Picture;
	public Text m_P1Name;
	public Text m_P1Score;
	public Image m_P2Picture;
	public Text m_P2Name;
	public Text m_P2Score;

	public GameObject GO_Victory;
	public GameObject GO_Defeat;
	public GameObject GO_Pending;
	public GameObject GO_PartialLOCAL;
	public GameObject GO_PartialONLINE;
	public GameObject GO_BUTTONS;

	public UIPanelResult m_SidePanelResult;

	public Animation endFeedbacks;
	public ParticleSystem endParticlesWinLeft;
	public ParticleSystem endParticlesWinRight;
	public ParticleSystem closePanelParticles;

	public AudioClip m_ScoreClickSound;

	void Awake(){
		Instance = this;
	}

	void Start(){
		ShowScreenInstantly();
	}

	/// <summary>
	/// A local rematch reloads Gameplay in local mode; an online match returns to the menu.
	/// </summary>
	public void Rematch(){
		GoogleAnalytics.Client.SendEventHit("Gameplay", "End Game", "Rematch", 1);
		if(SymbolManager.Instance.LOCAL_MODE){
			GameConstants.Instance.Local_Mode = true;
			UILoading.Instance.LoadLevelGeneric("Gameplay");
		}else{
			UILoading.Instance.LoadLevelGeneric("Menu");
		}
	}
	
	/// <summary>
	/// P1 is always the local signed-in player, P2 the turn-based opponent in an online match,
	/// otherwise generic labels.
	/// </summary>
	public void TryDisplayPlayerInformations(){
		Texture2D localPlayerTexture = null;

		if(GooglePlayManager.Instance.player != null){
			m_P1Name.text = "YOU";
			m_P1Name.text = GooglePlayManager.Instance.player.name;
			if(GooglePlayManager.Instance.player.icon != null){
				localPlayerTexture = GooglePlayManager.Instance.player.icon;
				m_P1Picture.sprite = Sprite.Create(localPlayerTexture, new Rect(0, 0, localPlayerTexture.width, localPlayerTexture.height), new Vector2(1f,1f));
			}
		}else{
			m_P1Name.text = "PLAYER 1";
		}

		// The opponent picture arrives later through the SetOpponentPicture callback; the name is
		// set immediately.
		if(GP_MultiplayerManager.Instance != null && GP_MultiplayerManager.Instance.CurrentTurnBasedMatch != null && !SymbolManager.Instance.LOCAL_MODE){
			localPlayerTexture = null;
			m_P2Name.text = GP_TBM_Util.GetOpponentName(GP_MultiplayerManager.Instance.CurrentTurnBasedMatch);
			GP_TBM_Util.Instance.TryGetPicture(GP_TBM_Util.GetOpponent(GP_MultiplayerManager.Instance.CurrentTurnBasedMatch), SetOpponentPicture);
		}else{
			m_P2Name.text = "PLAYER 2";
		}
	}

	private void SetOpponentPicture(Texture2D t){
		// A null texture keeps whatever sprite was there.
		if(t != null){
			m_P2Picture.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(1f,1f));
		}

	}

	/// <summary>
	/// Every banner is reset first. In local mode none is re-enabled and only the scores are shown.
	/// Online, the match data is decoded again rather than using m_DisplayedResult. With fewer than
	/// two turns played, Pending is shown. A tie shows Victory. Otherwise the winner's stored id is
	/// compared with the local id to choose Victory or Defeat.
	/// </summary>
	public void DisplayMatchResult(){
		SoundManager.Instance.Play(m_WinSound);
		GO_Defeat.SetActive(false);
		GO_Pending.SetActive(false);
		GO_Victory.SetActive(false);
		GO_PartialLOCAL.SetActive(false);
		GO_PartialONLINE.SetActive(false);
		GO_BUTTONS.SetActive(true);

		if(GP_MultiplayerManager.Instance != null && GP_MultiplayerManager.Instance.CurrentTurnBasedMatch != null && !SymbolManager.Instance.LOCAL_MODE){
			GP_TBM_Match match = GP_MultiplayerManager.Instance.CurrentTurnBasedMatch;
			GameState s = new GameState();
			s.FromBytes(match.Data);

			if(s.AlreadyPlayed < 2){
				GO_Pending.SetActive(true);
			}else{
				int winnerOrTie = SymbolManager.GetWinnerOrTie(s);
				string localId = GooglePlayManager.Instance.player.playerId;
				if(winnerOrTie == 0){
					GO_Victory.SetActive(true);
				}else if(winnerOrTie == 1){
					if(s.Player1Id.Equals(localId)){
						GO_Victory.SetActive(true);
					}else{
						GO_Defeat.SetActive(true);
					}
				}else if(winnerOrTie == 2){
					if(s.Player2Id.Equals(localId)){
						GO_Victory.SetActive(true);
					}else{
						GO_Defeat.SetActive(true);
					}
				}
			}
		}

		DisplayScoreWithAnimation();
	}

	/// <summary>
	/// Only player 1's total is known, so player 2 shows "?" and the buttons stay hidden until both
	/// have played.
	/// </summary>
	public void DisplayPartialMatchResultLocal(){
		GO_Defeat.SetActive(false);
		GO_Pending.SetActive(false);
		GO_Victory.SetActive(false);

		GO_PartialLOCAL.SetActive(true);
		GO_PartialONLINE.SetActive(false);
		GO_BUTTONS.SetActive(false);

		m_P1Score.text = m_DisplayedResult.GetTotalScoreForP1().ToString();
		m_P2Score.text = "?";
	}

	public void DisplayPartialMatchResultOnline(){
		GO_Defeat.SetActive(false);
		GO_Pending.SetActive(false);
		GO_Victory.SetActive(false);

		GO_PartialLOCAL.SetActive(false);
		GO_PartialONLINE.SetActive(true);
		GO_BUTTONS.SetActive(false);

		m_P1Score.text = m_DisplayedResult.GetTotalScoreForP1().ToString();
		m_P2Score.text = "?";
	}

	/// <summary>
	/// Update raises each current value toward its target; DisplayScoreWithAnimation sets the
	/// targets and zeroes the current values.
	/// </summary>
	private int currentScoreP1;
	private int currentScoreP2;
	private int targetScoreP1;
	private int targetScoreP2;
	private bool animatingP1 = false;
	private bool animatingP2 = false;

	private bool tick;

	/// <summary>
	/// Each frame adds 3 toward each target and clamps at the target. For example, a target of 10
	/// shows 3, 6, 9, then 10 over four frames. A click plays on any frame where either score
	/// moved, so the counting speed depends on frame rate.
	/// </summary>
	void Update(){
		tick = false;
		if(currentScoreP1 < targetScoreP1){
			currentScoreP1 += 3;
			tick = true;
			if(currentScoreP1 > targetScoreP1){currentScoreP1 = targetScoreP1;}
			m_P1Score.text = currentScoreP1.ToString();

		}
		if(currentScoreP2 < targetScoreP2){
			currentScoreP2 += 3;
			tick = true;
			if(currentScoreP2 > targetScoreP2){currentScoreP2 = targetScoreP2;}
			m_P2Score.text = currentScoreP2.ToString();

		}

		if(tick){
			SoundManager.Instance.Play(m_ScoreClickSound);
		}
	}

	private void DisplayScoreWithAnimation(){
		targetScoreP1 = m_DisplayedResult.GetTotalScoreForP1();
		targetScoreP2 = m_DisplayedResult.GetTotalScoreForP2();
		// Online, when the local player is stored as Player2Id, the targets are swapped so the
		// first slot shows the local player's score. For example, with P1 = 90 and P2 = 120, it
		// shows 120 and then 90.
		if(!SymbolManager.Instance.LOCAL_MODE && GooglePlayManager.Instance.player.playerId.Equals(m_DisplayedResult.Player2Id)){
			targetScoreP1 = m_DisplayedResult.GetTotalScoreForP2();
			targetScoreP2 = m_DisplayedResult.GetTotalScoreForP1();
		}

		// Zeroing here is what starts the count-up in Update.
		currentScoreP1 = 0;
		currentScoreP2 = 0;

		m_P1Score.text = currentScoreP1.ToString();
		m_P2Score.text = currentScoreP2.ToString();


		GoogleAnalytics.Client.SendEventHit("Gameplay", "Score", "P1", targetScoreP1);
		GoogleAnalytics.Client.SendEventHit("Gameplay", "Score", "P2", targetScoreP2);
	}

	public void ShowResultScreenWithDisplayedGameState(){
		UIGameplayController.Instance.ShowResults(m_DisplayedResult);
	}

	/// <summary>
	/// m_DisplayedResult must be set before the display methods run, because they read it.
	/// </summary>
	public void ShowScreen(GameState result){
		m_DisplayedResult = result;
		base.ShowScreen();
		TryDisplayPlayerInformations();
		DisplayMatchResult();
	}

	public void ShowScreenPartialLocal(GameState result){
		m_DisplayedResult = result;
		base.ShowScreen();
		TryDisplayPlayerInformations();
		DisplayPartialMatchResultLocal();
	}

	public void ShowScreenPartialOnline(GameState result){
		m_DisplayedResult = result;
		base.ShowScreen();
		TryDisplayPlayerInformations();
		DisplayPartialMatchResultOnline();
	}

	public override void ShowScreen(bool fromTheLeft){
		base.ShowScreen(fromTheLeft);
		TryDisplayPlayerInformations();

	}

	/// <summary>
	/// Also used on Start, so the end feedback animation plays when the panel first appears.
	/// </summary>
	public override void ShowScreenInstantly() {
		base.ShowScreenInstantly();
		TryDisplayPlayerInformations();
		endFeedbacks.Play();
	}

	public void BackToMenu(){
		GoogleAnalytics.Client.SendEventHit("Gameplay", "End Game", "Menu", 1);
		UILoading.Instance.LoadLevelGeneric("Menu");
	}

	public void Share(){
		GoogleAnalytics.Client.SendEventHit("Gameplay", "End Game", "Share", 1);
	}

	public void BurstWinParticles(){
		endParticlesWinLeft.Play();
		endParticlesWinRight.Play();

	}

	public void BurstClosePanelParticles(){
		closePanelParticles.Play();
	}

}
