/*
 * A MonoBehaviour with an empty body; attached, it does nothing.
 */
using UnityEngine;

public class UIEffects : MonoBehaviour
{

}
