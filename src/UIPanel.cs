/*
 * Base behaviour for a UI panel that slides horizontally on or off screen with LeanTween and can
 * fade its CanvasGroup alpha. The show methods place the panel and tween it to local x 0, and the
 * hide methods tween it away and deactivate it on completion. FadeIn and FadeOut only set a
 * target, a start time and a duration; Update then moves the alpha each frame.
 */
using UnityEngine;

public class UIPanel : MonoBehaviour {
    #region FIELDS

    /// <summary>
    /// Private constants
    /// </summary>
    const float AnimationDuration = 0.25f;
    /// <summary>
    /// Progress of the current fade, as a fraction of its duration.
    /// </summary>
    float t = 0;

    CanvasGroup m_CanvasGroup;
    float m_AlphaTransitionStartingTime;
    float m_TargetAlpha = 1.0f;
    float m_AlphaTransitionDuration = 1.0f;
     

    #endregion

    #region MonoCallbacks

    void Start()
    {
        m_CanvasGroup = GetComponent<CanvasGroup>();
        if (m_CanvasGroup == null)
        {
            Debug.LogError("[UIPanel] Need to add CanvasGroup component to this panel : " + name);
        }
    }

    void Update()
    {
        if (m_CanvasGroup.alpha != m_TargetAlpha)
        {
            t = (Time.time - m_AlphaTransitionStartingTime) / m_AlphaTransitionDuration ;
            // Lerp clamps t to 0..1, so the alpha reaches the target and the fade stops; example:
            // a FadeOut of 0.5 s checked 0.25 s in gives alpha 0.5.
            m_CanvasGroup.alpha = Mathf.Lerp(1.0f - m_TargetAlpha, m_TargetAlpha, t);
        }
    }

    #endregion

    #region METHODS

    /// <summary>
    /// Called by external agent : show the panel
    /// </summary>
    public virtual void ShowScreenInstantly()
    {
        // Cancelling first stops a pending hide tween from deactivating the panel after it is
        // shown.
        LeanTween.cancel(gameObject);
        gameObject.SetActive(true);
        transform.localPosition = Vector2.zero;

        if (GetComponent<Animator>() != null)
            GetComponent<Animator>().SetTrigger("Trigger");
    }

    /// <summary>
    /// Called by external agent : show the panel
    /// </summary>
    public virtual void ShowScreen()
    {
        ShowScreen(false);
    }

    /// <summary>
    /// Called by external agent : show the panel
    /// </summary>
    public virtual void ShowScreen(bool fromTheLeft)
    {
        LeanTween.cancel(gameObject);

        float _screenWidth = 400;
        if (fromTheLeft)
        {
            _screenWidth *= -1.0f;
        }

        // Starts three times the 400-unit width away, at x 1200, or -1200 when coming from the
        // left, and slides to 0 in 0.25 s.
        transform.localPosition = new Vector3(
            _screenWidth * 3, transform.localPosition.y, transform.localPosition.z);
        LeanTween.moveLocalX(gameObject, 0, AnimationDuration);

        
        gameObject.SetActive(true);

        if (GetComponent<Animator>() != null)
            GetComponent<Animator>().SetTrigger("Trigger");
    }

    /// <summary>
    /// Called by external agent : hide the panel
    /// </summary>
    public virtual void HideScreenInstantly()
    {
        DisableGameObject();
    }

    public virtual void HideScreen()
    {
        HideScreen(false);
    }

    public void FadeOut(float fadeDuration)
    {
        m_AlphaTransitionStartingTime = Time.time;
        m_TargetAlpha = 0;
        m_AlphaTransitionDuration = fadeDuration;
    }
    
    public void FadeIn(float fadeDuration)
    {
        m_AlphaTransitionStartingTime = Time.time;
        m_TargetAlpha = 1;
        m_AlphaTransitionDuration = fadeDuration;
    }

    /// <summary>
    /// Called by external agent : hide the panel
    /// </summary>
    public virtual void HideScreen(bool toTheRight)
    {
        LeanTween.cancel(gameObject);

        float _screenWidth = 400;
        if (toTheRight)
        {
            _screenWidth *= -1.0f;
        }

        // Slides to x -1200, or +1200 when toTheRight, and deactivates the object only once the
        // tween completes.
        LeanTween.moveLocalX(gameObject, -3.0f * _screenWidth, AnimationDuration).setOnComplete(DisableGameObject);
    }

    private void DisableGameObject()
    {
        gameObject.SetActive(false);
    }

    #endregion
}
