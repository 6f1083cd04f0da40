/*
 * Builds each scene and prefab in code, as objects, components and field bindings, for the engine
 * to create. Register maps each name to a builder method, and the engine calls that method when
 * the scene is loaded or the prefab is made. The builders use small helpers that create a named
 * object under an optional parent and add one component. They then wire fields and button
 * listeners to methods of the scene's scripts. The names given here are also the paths that
 * GameHost's click and scroll commands match against.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes and prefabs as the Unity project holds them: only the objects and fields that the scripts look up or bind.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The names registered here are the ones that LoadScene, the load command and prefab
        // creation look up.
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("Gameplay", BuildGameplay);
        Engine.RegisterScene("Example", BuildExample);
        Engine.RegisterPrefab("Pending Match Widget", BuildPendingMatchWidget);
        Engine.RegisterPrefab("See All Pending Matches Button", BuildSeeAllButton);
    }

    /// <summary>
    /// With no parent, the object is made at the root, so it appears as its own entry in
    /// Engine.Roots.
    /// </summary>
    static GameObject Make(string name, Component parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        return go;
    }

    static T Add<T>(string name, Component parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Text Label(string name, Component parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Button(string name, Component parent, Action onClick)
    {
        Button button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Each panel gets a CanvasGroup, so GameHost.Visible treats a panel whose alpha is zero as
    /// hidden along with all its contents.
    /// </summary>
    static T Panel<T>(string name, Component parent) where T : UIPanel
    {
        GameObject go = Make(name, parent);
        go.AddComponent<CanvasGroup>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A clip that only carries a name; sound code can tell clips apart by it.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static void BuildMenu()
    {
        // A fixed game id is filled in so that code reading it finds a value.
        Add<GameConstants>("GameConstants").UnityAdsGameId_Android = "1234567";
        Add<GP_MultiplayerManager>("GP_MultiplayerManager");
        Add<GP_TBM_Util>("GP_TBM_Util");
        Add<UserIntel>("UserIntel");
        // The Ads object is built only while no PromoManager instance exists, so loading the menu
        // again after the first time adds no second set of ad managers.
        if (PromoManager.Instance == null)
        {
            GameObject ads = Make("Ads");
            ads.AddComponent<DontDestroyOnLoad>();
            ads.AddComponent<PromoManager>();
            ads.AddComponent<SEC_AdManager>();
        }
        BuildSoundManager();
        Add<FocusManager>("FocusManager");
        BuildLoading();
        Add<Camera>("Main Camera");

        UIControllerPreLobby preLobby = Add<UIControllerPreLobby>("Pre-Lobby");
        preLobby.m_ClickSound = Clip("click");
        preLobby.m_SlideSound = Clip("slide");
        preLobby.m_PlayOfflineSound = Clip("play offline");
        UIPanel login = Panel<UIPanel>("Login Panel", preLobby);
        Button("Connect", login, preLobby.LoginWithGoogle);
        Button("Play Offline", login, preLobby.PlayOffline);
        // Index 1 refers to the help panel because of the order of the AllPanels.Add calls below:
        // the login panel is added first at 0, then help at 1. Reordering those calls changes
        // which panel this opens.
        Button("Help", login, () => preLobby.ShowPanelOverlap(1));
        UIPanel help = Panel<UIPanel>("Help Panel", preLobby);
        Label("Rules", help, "A model card, then candidates one at a time: swipe right on the one that matches the model, left on the others. The faster, the more points.");
        Button("Close", help, () => preLobby.HidePanelOverlap(1));
        // The help panel starts inactive, so the screen command and button search skip it until it
        // is shown.
        help.gameObject.SetActive(false);
        preLobby.m_LoginPanel = login;
        preLobby.m_HelpPanel = help;
        preLobby.AllPanels.Add(login);
        preLobby.AllPanels.Add(help);

        UIControllerLobby lobby = Add<UIControllerLobby>("Lobby");
        lobby.m_ClickSound = Clip("click");
        lobby.m_SlideSound = Clip("slide");
        lobby.m_PlayOfflineSound = Clip("play offline");
        UIPanel lobbyPanel = Panel<UIPanel>("Lobby Panel", lobby);
        lobby.AllPanels.Add(lobbyPanel);
        lobby.m_PlayerPicture = Add<Image>("Picture", lobbyPanel);
        lobby.m_PlayerName = Label("Name", lobbyPanel, string.Empty);
        // These listeners read GP_MultiplayerManager.Instance when clicked rather than when built,
        // so they use whichever manager exists at that moment.
        Button("Quick Match", lobbyPanel, () => GP_MultiplayerManager.Instance.StartQuickMatch());
        Button("Play with Friends", lobbyPanel, () => GP_MultiplayerManager.Instance.StartMatchWithFriends());
        Button("Inbox", lobbyPanel, () => GP_MultiplayerManager.Instance.ShowInbox());
        Button("Sign Out", lobbyPanel, lobby.SignOut);
        Button("Play Offline", lobbyPanel, lobby.PlayOffline);
        lobby.m_PendingMatchesDisplayer = Add<PendingMatchesDisplayer>("Pending Matches", lobbyPanel);
        UIPanelInvitationReceived invitation = Panel<UIPanelInvitationReceived>("Invitation Panel", lobby);
        invitation.m_OpponentPicture = Add<Image>("Picture", invitation);
        invitation.m_OpponentName = Label("Name", invitation, string.Empty);
        // Each choice hides the invitation panel after acting, except Later, which calls
        // DecideLater alone.
        Button("Accept", invitation, () => { invitation.AcceptInvite(); invitation.HideScreen(); });
        Button("Decline", invitation, () => { invitation.DeclineInvite(); invitation.HideScreen(); });
        Button("Later", invitation, invitation.DecideLater);
        // The invitation panel starts inactive and is kept in m_PanelInvitationReceived for the
        // lobby to show.
        invitation.gameObject.SetActive(false);
        lobby.m_PanelInvitationReceived = invitation;

        UISidePanelSwitcher switcher = Add<UISidePanelSwitcher>("Side Panels");
        GameObject settingsHolder = Make("Settings Holder", switcher);
        // Each side panel sits inside a holder, and the holder's transform is what the switcher
        // lists.
        switcher.SidePanels.Add(settingsHolder.transform);
        PanelSnapperVertical settings = Add<PanelSnapperVertical>("Settings", settingsHolder.transform);
        settings.gameObject.AddComponent<Image>();
        // The snapper's ScrollRect is on its own object. The scroll command sets this rect's
        // normalized position between MoveToFront and Snap.
        settings.m_ScrollRect = settings.gameObject.AddComponent<ScrollRect>();
        // The settings panel starts at its closed height.
        settings.transform.localPosition = new Vector3(0, settings.ClosedYPosition, 0);
        Toggle<ToggleSoundEffects>("Sound Effects", settings).ConfirmationSound = Clip("confirmation");
        Toggle<ToggleAmbiantSound>("Ambiant Sound", settings);
        Toggle<ToggleVibration>("Vibration", settings);
        Toggle<ToggleNotification>("Notifications", settings);
        Add<Image>("Arrow", settings).gameObject.AddComponent<ArrowPanelLeanTween>();
        Button websiteButton = Add<Button>("Website", settings);
        OpenURLButton website = websiteButton.gameObject.AddComponent<OpenURLButton>();
        website.Url = "http://get.games.example/NameOfTheGame/";
        // The listener is added after Url is set, and OpenURL reads Url when the button is
        // clicked.
        websiteButton.onClick.AddListener(website.OpenURL);
        GameObject sideHolder = Make("Side Holder", switcher);
        switcher.SidePanels.Add(sideHolder.transform);
        PanelSnapperHorizontal side = Add<PanelSnapperHorizontal>("Side Panel", sideHolder.transform);
        side.gameObject.AddComponent<Image>();
        side.m_ScrollRect = side.gameObject.AddComponent<ScrollRect>();
        // The side panel starts 300 to the left of its holder.
        side.transform.localPosition = new Vector3(-300, 0, 0);

        // These buttons sit under a root object of their own, each calling the ad or promo
        // manager's instance when clicked.
        GameObject adButtons = Make("Ad Buttons");
        Button("Free Money", adButtons.transform, () => SEC_AdManager.Instance.ShowAdForVirtualMoney());
        Button("Continue Ad", adButtons.transform, () => SEC_AdManager.Instance.ShowAdForContinue());
        Button("Restore Purchases", adButtons.transform, () => SEC_AdManager.Instance.IOS_RestorePurchases());
        Button("Review Ad", adButtons.transform, () => PromoManager.Instance.ShowInterstitialForReviewer());

        Button_StartLocalGame startLocal = Add<Button_StartLocalGame>("Start Local Game");
        // The script's field b is given the button it sits on, and the button is wired to the
        // script's Action method.
        startLocal.b = startLocal.gameObject.AddComponent<Button>();
        startLocal.b.onClick.AddListener(startLocal.Action);

        // Each scene has a root "Console" label carrying a ConsoleDisplayer.
        Label("Console", null, string.Empty).gameObject.AddComponent<ConsoleDisplayer>();
    }

    /// <summary>
    /// Builds a button with an Image, the toggle script with ON and OFF texts, and a child "State"
    /// label. Clicks go to the toggle's OnClick.
    /// </summary>
    static T Toggle<T>(string name, Component parent) where T : ToggleButton
    {
        Button button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        T toggle = button.gameObject.AddComponent<T>();
        toggle.TextON = "ON";
        toggle.TextOFF = "OFF";
        Label("State", button, string.Empty);
        button.onClick.AddListener(toggle.OnClick);
        return toggle;
    }

    static void BuildSoundManager()
    {
        GameObject sound = Make("SoundManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>();
    }

    static void BuildLoading()
    {
        // The loading screen gets a Canvas of its own, with player and generic masks as children.
        GameObject go = Make("UILoading");
        go.AddComponent<Canvas>();
        UILoading loading = go.AddComponent<UILoading>();
        loading.m_MaskLEFT = Add<Image>("Mask Left", loading).gameObject;
        loading.m_P1Picture = Add<Image>("P1 Picture", loading.m_MaskLEFT.transform);
        loading.m_P1Name = Label("P1 Name", loading.m_MaskLEFT.transform, string.Empty);
        loading.m_MaskRIGHT = Add<Image>("Mask Right", loading).gameObject;
        loading.m_P2Picture = Add<Image>("P2 Picture", loading.m_MaskRIGHT.transform);
        loading.m_P2Name = Label("P2 Name", loading.m_MaskRIGHT.transform, string.Empty);
        loading.m_MaskCENTER = Label("Mask Center", loading, "VS").gameObject;
        loading.m_GENERICMaskLEFT = Add<Image>("Generic Mask Left", loading).gameObject;
        loading.m_GENERICMaskRIGHT = Add<Image>("Generic Mask Right", loading).gameObject;
        loading.m_GENERICMaskCENTER = Label("Generic Mask Center", loading, "Loading...").gameObject;
    }

    /// <summary>
    /// Builds a card: a Front holding the face image and five animals, each with six attribute
    /// groups of three variants. That makes 5 × 6 = 30 groups and 90 variant objects per card. Only
    /// variant 0 of each group starts active.
    /// </summary>
    static Symbol Card(string name, Component parent, Vector3 position)
    {
        Symbol card = Add<Symbol>(name, parent);
        card.transform.localPosition = position;
        GameObject front = Make("Front", card);
        front.AddComponent<SymbolDisplayer>();
        Add<Image>("Face of card", front.transform);
        for (int a = 0; a < 5; a++)
        {
            SymbolAnimal animal = Add<SymbolAnimal>("Animal " + a, front.transform);
            // Each animal gets its index 0 to 4 as AnimalSeries.
            animal.AnimalSeries = a;
            for (int k = 0; k < 6; k++)
            {
                SymbolAttributeGroup attribute = Add<SymbolAttributeGroup>("Attribute " + k, animal);
                animal.Attributes.Add(attribute);
                for (int v = 0; v < 3; v++)
                {
                    GameObject variant = Make("Variant " + v, attribute);
                    variant.SetActive(v == 0);
                    attribute.Variants.Add(variant);
                }
            }
        }
        // The grey back is a direct child of the card, beside Front.
        Add<Image>("Back", card).color = Color.grey;
        return card;
    }

    static void BuildGameplay()
    {
        BuildSoundManager();
        SymbolManager manager = Add<SymbolManager>("SymbolManager");
        UIGameplayController ui = Add<UIGameplayController>("UI");
        // A screen-space canvas sits at the centre of the screen.
        ui.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        UIPanel gameplay = Panel<UIPanel>("Gameplay Panel", ui);
        // The model is placed 500 above the centre and the choice 300 below it, both inside the
        // gameplay panel.
        manager.Model = Card("Model", gameplay, new Vector3(0, 500, 0));
        manager.CurrentChoice = Card("Choice", gameplay, new Vector3(0, -300, 0));
        // Only the model's animals are listed, found under its Front child.
        manager.ModelSymbolAnimals.AddRange(manager.Model.transform.Find("Front").GetComponentsInChildren<SymbolAnimal>());
        manager.m_FlipSound = Clip("flip");
        manager.m_WooshSound = Clip("woosh");
        manager.m_WooshSound2 = Clip("woosh 2");
        manager.m_Loop2 = Clip("loop 2");
        manager.RightFeedbackSound = Clip("right");
        manager.WrongFeedbackSound = Clip("wrong");
        manager.m_AmbiantSound = manager.gameObject.AddComponent<AudioSource>();
        manager.m_AmbiantSound.clip = Clip("loop 1");
        manager.RightFeedback = Label("Right Feedback", gameplay, "RIGHT!").gameObject;
        // The feedback labels start at zero scale, which GameHost.Visible treats as hidden, until
        // something scales them up.
        manager.RightFeedback.transform.localScale = Vector3.zero;
        manager.WrongFeedback = Label("Wrong Feedback", gameplay, "WRONG!").gameObject;
        manager.WrongFeedback.transform.localScale = Vector3.zero;
        manager.FeedbackParticle = Add<ParticleSystem>("Feedback Particles", gameplay);

        // The drag manager sits on the choice card and is told to move that same card.
        ChoiceDragDropManager drag = manager.CurrentChoice.gameObject.AddComponent<ChoiceDragDropManager>();
        drag.TargetGameObject = manager.CurrentChoice.gameObject;

        Label("Current Score", gameplay, string.Empty).gameObject.AddComponent<CurrentScoreWidget>();
        Label("Total Score", gameplay, "0").gameObject.AddComponent<CurrentTotalScoreWidget>();
        drag.LEFT_INDICATOR = Label("Refuse Indicator", gameplay, "NO");
        drag.RIGHT_INDICATOR = Label("Accept Indicator", gameplay, "YES");
        // These buttons call the same refuse and accept methods used after a drag, with true
        // passed in.
        Button("Refuse", gameplay, () => drag.RefuseCurrentChoiceWithAnimation(true));
        Button("Accept", gameplay, () => drag.ValidateCurrentChoiceWithAnimation(true));

        UIPanelReady ready = Panel<UIPanelReady>("Ready Panel", ui);
        ready.m_GiveToP1 = Label("Give to P1", ready, "Give the phone to player 1").gameObject;
        ready.m_GiveToP2 = Label("Give to P2", ready, "Give the phone to player 2").gameObject;
        Button("Ready", ready, manager.PlayerIsReady);

        UIPanelResult result = Panel<UIPanelResult>("Result Panel", ui);
        // Builds five result rows. UIPanelResult.DisplayMatchResults fills only as many rows as
        // there are rounds, and never more than these five. Each row has Player 1's card 300 to
        // the left with a Time label, the model in the centre and Player 2's card 300 to the
        // right.
        for (int r = 1; r <= 5; r++)
        {
            ResultDisplayer row = Add<ResultDisplayer>("Round " + r, result);
            Label("Time", Card("Player 1", row, new Vector3(-300, 0, 0)), string.Empty);
            Card("Model", row, Vector3.zero);
            Label("Time", Card("Player 2", row, new Vector3(300, 0, 0)), string.Empty);
            result.m_ResultDisplayers.Add(row);
        }
        Button("Close", result, result.HideScreen);

        UIPanelEndGame end = Panel<UIPanelEndGame>("End Panel", ui);
        end.m_P1Picture = Add<Image>("P1 Picture", end);
        end.m_P1Name = Label("P1 Name", end, string.Empty);
        end.m_P1Score = Label("P1 Score", end, string.Empty);
        end.m_P2Picture = Add<Image>("P2 Picture", end);
        end.m_P2Name = Label("P2 Name", end, string.Empty);
        end.m_P2Score = Label("P2 Score", end, string.Empty);
        end.GO_Victory = Label("Victory", end, "VICTORY").gameObject;
        end.GO_Defeat = Label("Defeat", end, "DEFEAT").gameObject;
        end.GO_Pending = Label("Pending", end, "Waiting for your opponent").gameObject;
        end.GO_PartialLOCAL = Label("Partial Local", end, "Player 2's turn").gameObject;
        // Continue sits under the Partial Local label, and one Menu button under Partial Online.
        // Another Menu button sits under Buttons, so a path such as "Buttons/Menu" picks out one
        // of the two.
        Button("Continue", end.GO_PartialLOCAL.transform, manager.ContinueLocalGame);
        end.GO_PartialONLINE = Label("Partial Online", end, "Your turn is sent to your opponent").gameObject;
        Button("Menu", end.GO_PartialONLINE.transform, end.BackToMenu);
        end.GO_BUTTONS = Make("Buttons", end);
        Button("Rematch", end.GO_BUTTONS.transform, end.Rematch);
        Button("Menu", end.GO_BUTTONS.transform, end.BackToMenu);
        Button("Share", end.GO_BUTTONS.transform, end.Share);
        Button("Results", end.GO_BUTTONS.transform, end.ShowResultScreenWithDisplayedGameState);
        // The end panel keeps the result panel in m_SidePanelResult, which the Results button's
        // method can reach.
        end.m_SidePanelResult = result;
        end.endFeedbacks = end.gameObject.AddComponent<Animation>();
        end.endParticlesWinLeft = Add<ParticleSystem>("Win Particles Left", end);
        end.endParticlesWinRight = Add<ParticleSystem>("Win Particles Right", end);
        end.closePanelParticles = Add<ParticleSystem>("Close Particles", end);
        end.m_WinSound = Clip("win");
        end.m_ScoreClickSound = Clip("score click");

        // The controller's four panel fields are set only after every panel is built.
        ui.Panel_Gameplay = gameplay;
        ui.Panel_Ready = ready;
        ui.Panel_Result = result;
        ui.Panel_End = end;

        Label("Console", null, string.Empty).gameObject.AddComponent<ConsoleDisplayer>();
        Add<DEBUG_Shortcuts>("DEBUG_Shortcuts");
        Add<Camera>("Main Camera");
    }

    static void BuildExample()
    {
        Add<EXAMPLE_Gameplay>("EXAMPLE_Gameplay");
        Label("Console", null, string.Empty).gameObject.AddComponent<ConsoleDisplayer>();
        Add<Camera>("Main Camera");
    }

    /// <summary>
    /// The prefab builders return the root object of what they make.
    /// </summary>
    static GameObject BuildPendingMatchWidget()
    {
        GP_PendingMatchWidget widget = Add<GP_PendingMatchWidget>("Pending Match Widget");
        widget.m_MyTurn = Label("My Turn", widget, "Your turn").gameObject;
        widget.m_NotMyTurn = Label("Their Turn", widget, "Their turn").gameObject;
        widget.m_Finished = Label("Finished", widget, "Finished").gameObject;
        widget.m_OpponentPicture = Add<Image>("Picture", widget);
        widget.m_OpponentName = Label("Name", widget, string.Empty);
        Button("Open", widget, widget.DisplayMatch);
        return widget.gameObject;
    }

    static GameObject BuildSeeAllButton()
    {
        Button_SeeAllPendingMatches seeAll = Add<Button_SeeAllPendingMatches>("See All Pending Matches Button");
        // The See All button sits on a child of the script's object and calls its Action.
        Button("See All", seeAll, seeAll.Action);
        return seeAll.gameObject;
    }
}
