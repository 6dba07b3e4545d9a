// Stand-in for the LeanTween tweening library: only the calls that the project makes. Nothing is
// animated here: each tween sets its end value at once.
using UnityEngine;

public enum LeanTweenType
{
	easeInElastic,
	easeOutSine
}

public class LTDescr
{
	public LTDescr setEase (LeanTweenType easeType)
	{
		return this;
	}
}

public class LeanTween
{
	public static LTDescr move (RectTransform rectTrans, Vector3 to, float time)
	{
		rectTrans.position = to;
		return new LTDescr ();
	}

	public static LTDescr scale (GameObject gameObject, Vector3 to, float time)
	{
		gameObject.transform.localScale = to;
		return new LTDescr ();
	}
}
