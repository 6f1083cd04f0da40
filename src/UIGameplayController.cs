/*
 * Switches between the gameplay, ready, result and end panels of a match, exposed through a static
 * Instance. Awake hides every assigned panel instantly. The Show methods then hide the other
 * panels, either with an animated slide through HideAllPanels or instantly, before showing the
 * requested panel.
 */
using UnityEngine;



public class UIGameplayController : MonoBehaviour {

    public static UIGameplayController Instance;

    public UIPanel Panel_Gameplay;
    public UIPanelEndGame Panel_End;
    public UIPanelResult Panel_Result;
    public UIPanelReady Panel_Ready;

    void Awake()
    {
        Instance = this;

        if (Panel_Gameplay != null)
            Panel_Gameplay.HideScreenInstantly();
        
        if (Panel_Result != null)
            Panel_Result.HideScreenInstantly();
        
        if (Panel_Ready != null)
            Panel_Ready.HideScreenInstantly();

        if (Panel_End != null)
            Panel_End.HideScreenInstantly();
    }

    /// <summary>
    /// Each unassigned panel is skipped; for a UIPanel, hiding slides it off-screen and deactivates
    /// it when the tween ends.
    /// </summary>
    public void HideAllPanels()
    {
        if (Panel_Gameplay != null)
        {
            Panel_Gameplay.HideScreen();
        }

        if (Panel_Result != null)
        {
            Panel_Result.HideScreen();
        }

        if (Panel_Ready != null)
        {
            Panel_Ready.HideScreen();
        }

        if (Panel_End != null)
        {
            Panel_End.HideScreen();
        }
    }

    /// <summary>
    /// Called by external agent : show the gameplay UI
    /// </summary>
    public void ShowGameplay()
    {
        // Order matters: ShowScreen cancels the tweens on the gameplay panel, including the
        // slide-out just started here, so its completion callback cannot deactivate the panel
        // after it is shown.
        HideAllPanels();
        Panel_Gameplay.ShowScreen();
    }

    public void ShowResults(GameState result)
    {
        // Shown over the current panels; nothing is hidden first.
        Panel_Result.ShowScreen();
        Panel_Result.DisplayMatchResults(result);
    }

    public void ShowEndPanel(GameState result)
    {
        HideAllPanels();
        Panel_End.ShowScreen(result);
    }

    public void ShowReadyScreen()
    {
        // Unlike ShowGameplay, the other panels are hidden instantly, so the ready screen appears
        // with no slide-out in progress; Panel_End is left as it is.
        if (Panel_Gameplay != null)
        {
            Panel_Gameplay.HideScreenInstantly();
        }

        if (Panel_Result != null)
        {
            Panel_Result.HideScreenInstantly();
        }

        if (Panel_Ready != null)
        {
            Panel_Ready.HideScreenInstantly();
        }

        Panel_Ready.ShowScreenInstantly();
    }

    public void ShowReadyScreenForP1()
    {
        if (Panel_Gameplay != null)
        {
            Panel_Gameplay.HideScreenInstantly();
        }

        if (Panel_Result != null)
        {
            Panel_Result.HideScreenInstantly();
        }

        if (Panel_Ready != null)
        {
            Panel_Ready.HideScreenInstantly();
        }

        Panel_Ready.ShowScreenInstantlyForP1();
    }

    public void ShowReadyScreenForP2()
    {
        if (Panel_Gameplay != null)
        {
            Panel_Gameplay.HideScreenInstantly();
        }

        if (Panel_Result != null)
        {
            Panel_Result.HideScreenInstantly();
        }

        if (Panel_Ready != null)
        {
            Panel_Ready.HideScreenInstantly();
        }

        // Only this variant also hides the end panel, with the animated slide, before the ready
        // screen animates in for player 2.
        if (Panel_End != null)
        {
            Panel_End.HideScreen();
        }
                    
        Panel_Ready.ShowScreenForP2();
    }

    public void ShowEndPanelLocalSplit(GameState currentState)
    {
    
        HideAllPanels();        
        Panel_End.ShowScreenPartialLocal(currentState);
    }

    public void ShowEndPanelOnlineFirstToPlay(GameState currentState)
    {    
        HideAllPanels();
        Panel_End.ShowScreenPartialOnline(currentState);    
    }
}
