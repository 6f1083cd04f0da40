/*
 * Persistent loading screen that covers the view with mask graphics, loads a scene asynchronously,
 * then uncovers it. One instance survives scene changes, and any later copy destroys its own
 * object in Awake. LoadLevel shows the match masks with both players' names and pictures, while
 * LoadLevelGeneric shows the generic masks. Either one slides the side masks in and grows the
 * center mask, and when the left mask arrives StartActualLoading starts the load coroutine. Once
 * the scene has loaded, canSkip is set and SkipLoadingScreen tweens every mask back out and
 * deactivates them all.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UILoading : MonoBehaviour {

	public static UILoading Instance;

    private AsyncOperation m_BackgroundLoadingOperation;

    public GameObject m_MaskLEFT;
    public GameObject m_MaskRIGHT;
    public GameObject m_MaskCENTER;

    public GameObject m_GENERICMaskLEFT;
    public GameObject m_GENERICMaskRIGHT;
    public GameObject m_GENERICMaskCENTER;

    public Image m_P1Picture;
    public Text m_P1Name;

    public Image m_P2Picture;
    public Text m_P2Name;

    /// <summary>
    /// False from the start of a load until the scene finishes loading; while false,
    /// SkipLoadingScreen does nothing.
    /// </summary>
    private bool canSkip;
    
    public float MaskTransitionDuration = 0.5f;
    private string m_LevelNameToBeLoaded = "Gameplay";

	void Awake() {

		if (Instance != null) {
			UnityEngine.Object.Destroy(gameObject);
		} else {
			Instance = this;
			DontDestroyOnLoad(this);
			DontDestroyOnLoad(gameObject);
		}

        // Both mask sets start inactive until a load is requested.
        hideMasks();
    }

    public void LoadLevel(string levelName)
    {
        m_LevelNameToBeLoaded = levelName;
        canSkip = false;

        DisplayMatchInformations();

        m_GENERICMaskCENTER.SetActive(false);
        m_GENERICMaskLEFT.SetActive(false);
        m_GENERICMaskRIGHT.SetActive(false);

        m_MaskCENTER.SetActive(true);
        m_MaskLEFT.SetActive(true);
        m_MaskRIGHT.SetActive(true);

        // The side masks start 1000 units off each edge and the center mask at zero scale; all
        // three tween over MaskTransitionDuration, 0.5 s by default.
        m_MaskLEFT.transform.localPosition = new Vector3(-1000.0f, 0, 0);
        m_MaskRIGHT.transform.localPosition = new Vector3(1000.0f, 0, 0);
        m_MaskCENTER.transform.localScale = Vector3.zero;

        LeanTween.scale(m_MaskCENTER, Vector3.one, MaskTransitionDuration);
        LeanTween.moveX(m_MaskRIGHT, 0, MaskTransitionDuration);
        // Only the left tween carries the completion callback; the three tweens share a duration,
        // so loading begins once the screen is covered.
        LeanTween.moveX(m_MaskLEFT, 0, MaskTransitionDuration).setOnComplete(StartActualLoading);
    }

    public void LoadLevelGeneric(string levelName)
    {
        m_LevelNameToBeLoaded = levelName;
        canSkip = false;


        m_GENERICMaskCENTER.SetActive(true);
        m_GENERICMaskLEFT.SetActive(true);
        m_GENERICMaskRIGHT.SetActive(true);

        m_MaskCENTER.SetActive(false);
        m_MaskLEFT.SetActive(false);
        m_MaskRIGHT.SetActive(false);

        m_GENERICMaskLEFT.transform.localPosition = new Vector3(-1000.0f, 0, 0);
        m_GENERICMaskRIGHT.transform.localPosition = new Vector3(1000.0f, 0, 0);
        m_GENERICMaskCENTER.transform.localScale = Vector3.zero;

        LeanTween.scale(m_GENERICMaskCENTER, Vector3.one, MaskTransitionDuration);
        LeanTween.moveX(m_GENERICMaskRIGHT, 0, MaskTransitionDuration);
        LeanTween.moveX(m_GENERICMaskLEFT, 0, MaskTransitionDuration).setOnComplete(StartActualLoading);

    }

    public override bool Equals(object o)
    {
        return base.Equals(o);
    }

    private void DisplayMatchInformations()
    {
        Debug.Log("Step 1");

        Texture2D pic = null;
        if (GooglePlayManager.Instance.player != null)
        {
            m_P1Name.text = GooglePlayManager.Instance.player.name;
        
            Debug.Log("Step 2");
            if (GooglePlayManager.Instance.player.icon != null)
            {
                pic = GooglePlayManager.Instance.player.icon;
                // Vector2.one places the sprite pivot at its top-right corner.
                m_P1Picture.sprite = Sprite.Create(pic, new Rect(0, 0, pic.width, pic.height), Vector2.one);            
            }        
        }
        else
        {
            m_P1Name.text = "PLAYER 1";
        }

        if (GP_MultiplayerManager.Instance.CurrentTurnBasedMatch != null)
        {
            pic = null;
            Debug.Log("Step 3");
            m_P2Name.text = GP_TBM_Util.GetOpponentName(GP_MultiplayerManager.Instance.CurrentTurnBasedMatch);

            Debug.Log("Step 4");
            // The opponent picture is applied by SetOpponentPicture when TryGetPicture calls it
            // back; a null texture leaves the current sprite.
            GP_TBM_Util.Instance.TryGetPicture(GP_TBM_Util.GetOpponent(GP_MultiplayerManager.Instance.CurrentTurnBasedMatch), SetOpponentPicture);

            Debug.Log("Step 8");
        }
        else
        {
            m_P2Name.text = "PLAYER 2";
        }

        
    }

    private void SetOpponentPicture(Texture2D t)
    {
        if (t != null)
            m_P2Picture.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.one);           
    }
	
    private void StartActualLoading()
    {
        // The coroutine is started by name, so this string must match the load method's name.
        StartCoroutine("load");
    }

    private IEnumerator load()
    {        
        Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");        
        m_BackgroundLoadingOperation = Application.LoadLevelAsync(m_LevelNameToBeLoaded);
        // Waits until the async load completes; the masks stay in place until then.
        yield return m_BackgroundLoadingOperation;

        canSkip = true;
        SkipLoadingScreen();
    }

    private void hideMasks()
    {
        m_MaskCENTER.SetActive(false);
        m_MaskLEFT.SetActive(false);
        m_MaskRIGHT.SetActive(false);

        m_GENERICMaskCENTER.SetActive(false);
        m_GENERICMaskLEFT.SetActive(false);
        m_GENERICMaskRIGHT.SetActive(false);
    }

    public void ActivateScene()
    {
        m_BackgroundLoadingOperation.allowSceneActivation = true;
    }

    public void SkipLoadingScreen()
    {
        if (canSkip)
        {
            // Both mask sets are tweened out, including the inactive one; only the left match mask
            // calls hideMasks at the end, which deactivates all six.
            LeanTween.scale(m_GENERICMaskCENTER, Vector3.zero, MaskTransitionDuration);
            LeanTween.moveX(m_GENERICMaskRIGHT, 1000, MaskTransitionDuration);
            LeanTween.moveX(m_GENERICMaskLEFT, -1000, MaskTransitionDuration);

            LeanTween.scale(m_MaskCENTER, Vector3.zero, MaskTransitionDuration);
            LeanTween.moveX(m_MaskRIGHT, 1000, MaskTransitionDuration);
            LeanTween.moveX(m_MaskLEFT, -1000, MaskTransitionDuration).setOnComplete(hideMasks);
        }       
    }

    public void OnLevelWasLoaded(int lvl)
    {
        transform.localScale = Vector3.one;
        // The canvas survives scene changes, so after each load it is pointed at the new scene's
        // main camera and its scale is reset.
        GetComponent<Canvas>().worldCamera = Camera.main;
    }
}
