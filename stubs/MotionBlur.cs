// Stand-in for the motion blur image effect of the engine's standard assets: a component that is
// switched on and off; nothing is rendered here.
namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : UnityEngine.MonoBehaviour { }
}
