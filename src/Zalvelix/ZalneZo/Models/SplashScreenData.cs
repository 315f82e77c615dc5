/*
 * Holds a splash screen's content and display settings as a ScriptableObject asset: serialized
 * title and info templates, auto-close and animation values, tint and scales. At run time callers
 * can set format parameters and buttons, and the text properties fill the templates in through
 * string.Format. Setting Show to false clears all of these, so the next showing starts from the
 * raw templates.
 */
using UnityEngine;
using ValraRia.api;
using ValraRia.API;
using ValraRia.Events;

namespace Zalvelix.ZalneZo.Models
{
	[CreateAssetMenu(fileName = "Splash Screen Data", menuName = "ScriptableObject Asset/ZalveLix/Splash Screen Data")]
	public class SplashScreenData : ScriptableObject
	{
		[Tooltip("Should the Screen be shown now??")]
		[SerializeField] protected bool m_show;
		public virtual bool Show
		{
			get { return m_show; }
			set {
				m_show = value;
				// Hiding drops the runtime parameters and buttons so that a later showing does not
				// reuse them.
				if (m_show == false)
				{
					TitleFormatParameters = null;
					Info1FormatParameters = null;
					Info2FormatParameters = null;
					this.buttons = null;
				}
			}
		}
		[Tooltip("What taxt should be in the title field?")]
		[SerializeField] protected string title;
		public string Title { get
			{
				string result = title;

				// Without parameters the raw template is returned, braces and all. With them, a
				// title "Won {0}" and parameters {50} gives "Won 50"; a placeholder index beyond
				// the parameters makes string.Format throw a FormatException.
				if (TitleFormatParameters != null)
				{
					result = string.Format(result, TitleFormatParameters);
				}

				return result;
			}
		}
		/// <summary>
		/// Unity does not serialize this auto-property, so the parameters exist only at run time.
		/// </summary>
		public object[] TitleFormatParameters { get; set; }

		[SerializeField]
		[Tooltip("What text should be in the primary info field?")]
		[TextArea(1, 4)]
		protected string info;
		public string Info1 { get
			{
				string result = info;

				if(Info1FormatParameters != null)
				{
					result = string.Format(result, Info1FormatParameters);
				}
				return result;
			}
		}
		public object[] Info1FormatParameters { get; set; }

		[Multiline]
		[Tooltip("What text should be in the secondary info field?")]
		[SerializeField]
		protected string info2;

		public string Info2
		{
			get
			{
				string result = info2;
				if (Info2FormatParameters != null)
				{
					result = string.Format(result, Info2FormatParameters);
				}
				return result;
			}
		}
		public object[] Info2FormatParameters { get; set; }

		[Tooltip("will the splash screen automatically close after the specified duration?")]
		public bool autoClose;
		public float autoCloseDelay;
		public float animationDelay;

		[Tooltip("What color should the spalsh screen background be tinted to?")]
		[SerializeField] protected Color m_splashTint = Color.white;
		public Color Tint
		{
			get { return m_splashTint; }
		}

		[Tooltip("can the splash screen be closed by direct user interaction?")]
		public bool interactable = true;
		public float animationDuration = 0.5f;
		public InterpelationType animationMode = InterpelationType.Cubic;
		public Vector3 closeScale = Vector3.zero;
		public Vector3 openScale = Vector3.one;

		[HideInInspector] public ActionEvent OnSplashOpened;
		[HideInInspector] public ActionEvent OnSplashClosed;

		/// <summary>
		/// Buttons are set at run time only, since Unity does not serialize this auto-property.
		/// </summary>
		public ButtonData[] buttons { get; set; }
	}
}
