// Stand-in for Unity's UI (UnityEngine.UI): Text, Image and Toggle, with only the members that
// the project calls. Nothing is drawn: a cross fade sets its end alpha at once.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		internal float alpha = 1;

		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale)
		{
			this.alpha = alpha;
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		float fill = 1;

		/// <summary>Kept between 0 and 1.</summary>
		public float fillAmount {
			get { return fill; }
			set { fill = System.Math.Clamp (value, 0, 1); }
		}
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}
}
