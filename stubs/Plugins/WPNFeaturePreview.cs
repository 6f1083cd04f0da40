// Stand-in for the WP8 native preview plugin's base class: a plain MonoBehaviour.
using UnityEngine;

public class WPNFeaturePreview : MonoBehaviour
{
}
