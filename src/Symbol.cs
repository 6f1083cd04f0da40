/*
 * Drives one card that shows an animal symbol, either instantly or through a flip. The flip runs
 * as four LeanTween rotations of SymbolAnimationDuration / 4 each: to 90 degrees, to 180, back to
 * 90, then to 0. At each 90-degree point the card is edge-on, and a face is moved to the last
 * sibling slot so it draws over the other. The new symbol is drawn at the first edge-on point.
 */
using UnityEngine;
using UnityEngine.UI;

public class Symbol : MonoBehaviour
{
    /***************************************/
    public int DisplayedAnimal { get { return m_DisplayedAnimal; } }
    public int DisplayedId { get { return m_DisplayedIndex; } }

    /***************************************/
    public static float SymbolAnimationDuration = 1f;
    /// <summary>
    /// Set before any animation starts, so the callback at the first edge-on point draws the latest
    /// requested symbol.
    /// </summary>
    public int m_DisplayedAnimal;
    public int m_DisplayedIndex;

    SymbolDisplayer m_SymbolOnCard;
    Image m_FaceOfCardBackground;
    Transform m_BackOfCard;

    /***************************************/
    
    void Awake()
    {
        m_SymbolOnCard = transform.Find("Front").GetComponent<SymbolDisplayer>();
        m_FaceOfCardBackground = transform.Find("Front/Face of card").GetComponent<Image>();
        m_BackOfCard = transform.Find("Back");
    }

    /***************************************/

    public void DisplaySymbolFromCode(int animal, int id)
    {
        DisplaySymbolFromCode(animal, id, false);
        // Detaching and reattaching moves Front to the last sibling slot so it draws over Back.
        // localPosition is reset because assigning parent keeps the world position.
        m_SymbolOnCard.transform.parent = null;
        m_SymbolOnCard.transform.parent = transform;
        m_SymbolOnCard.transform.localPosition = Vector3.zero;
    }

    public void DisplaySymbolFromCode(int animal, int code, bool showAnimation)
    {
        m_DisplayedAnimal = animal;
        m_DisplayedIndex = code;

        // If the face background Image is missing or no animation is requested, the symbol changes
        // at once with no rotation.
        if(m_FaceOfCardBackground != null && showAnimation )
        {
            ShowBackThenFront();
        }
        else
        {
            m_SymbolOnCard.DisplaySymbolForCode(m_DisplayedAnimal, m_DisplayedIndex);
        }
    }

    public void ChangeBackOfCard(int back)
    {
        // Only the sign matters: zero restores white on the front face, positive tints it green
        // and negative tints it red.
        if (back == 0)
        {
            m_FaceOfCardBackground.color = Color.white;
        }
        else if (back > 0)
        {
            m_FaceOfCardBackground.color = Color.green;
        }
        else
        {
            m_FaceOfCardBackground.color = Color.red;
        }
    }
    
    /***************************************/

    void ShowBackThenFront()
    {
        // Cancelling first stops any tween still running on this card, so a new flip does not
        // overlap a half-finished one.
        LeanTween.cancel(gameObject);
        LeanTween.rotateLocal(gameObject, new Vector3(0,90,0), SymbolAnimationDuration/4).setOnComplete(animToBackThenFrontPart2);
    }
    void ShowBackOfCard()
    {
        LeanTween.cancel(gameObject);
        LeanTween.rotateLocal(gameObject, new Vector3(0, 90, 0), SymbolAnimationDuration/4).setOnComplete(animToBackPart2);
    }
    void ShowFrontOfCard()
    {
        LeanTween.cancel(gameObject);
        LeanTween.rotateLocal(gameObject, new Vector3(0, 90, 0), SymbolAnimationDuration / 4).setOnComplete(animToFrontPart2);
    }

    /***************************************/

    void animToFrontPart2()
    {
        m_SymbolOnCard.transform.SetParent(null);
        m_SymbolOnCard.transform.SetParent(transform);
        m_SymbolOnCard.transform.localPosition = Vector3.zero;

        LeanTween.cancel(gameObject);
        LeanTween.rotateLocal(gameObject, new Vector3(0, 0, 0), SymbolAnimationDuration / 4);
    }

    void animToBackPart2()
    {
        m_BackOfCard.transform.SetParent(null);
        m_BackOfCard.transform.SetParent(transform);
        m_BackOfCard.transform.localPosition = Vector3.zero;

        LeanTween.cancel(gameObject);
        LeanTween.rotateLocal(gameObject, new Vector3(0, 180, 0), SymbolAnimationDuration / 4);
    }

    void animToBackThenFrontPart2()
    {
        m_BackOfCard.transform.SetParent(null);
        m_BackOfCard.transform.SetParent(transform);
        m_BackOfCard.transform.localPosition = Vector3.zero;
        m_SymbolOnCard.DisplaySymbolForCode(m_DisplayedAnimal, m_DisplayedIndex);

        LeanTween.rotateLocal(gameObject, new Vector3(0, 180, 0), SymbolAnimationDuration / 4).setOnComplete(ShowFrontOfCard);
    }
}
