// Stand-in for the LeanTween tweening package: only the scale tween with its ease that the result
// screen uses, written from its callers. The tween is a component on the object it scales and
// moves localScale to the target as frames pass.
using UnityEngine;

public enum LeanTweenType { linear, easeOutBack }

public class LeanTween
{
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr tween = gameObject.AddComponent<LTDescr>();
        tween.from = gameObject.transform.localScale;
        tween.to = to;
        tween.time = time;
        return tween;
    }
}

public class LTDescr : MonoBehaviour
{
    public Vector3 from, to;
    public float time;
    LeanTweenType ease = LeanTweenType.linear;
    float passed;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    void Update()
    {
        passed += Time.deltaTime;
        float t = time > 0 ? Mathf.Clamp01(passed / time) : 1;
        if (ease == LeanTweenType.easeOutBack)
        {
            // Overshoots a little past the target, then settles on it.
            const float s = 1.70158f;
            t = 1 + (s + 1) * (t - 1) * (t - 1) * (t - 1) + s * (t - 1) * (t - 1);
        }
        transform.localScale = from + (to - from) * t;
        if (passed >= time) Destroy(this);
    }
}
