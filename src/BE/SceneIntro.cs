/*
 * Keeps the intro logo hidden for the first second, fades it in over the next, and loads the Lobby
 * scene once about three seconds have passed.
 */
using UnityEngine;

namespace BE
{
	public class SceneIntro : MonoBehaviour {
		//===============================================================
		// Fields
		//===============================================================

		public CanvasGroup   	Logo;
		float					fAge;

		//===============================================================
		// Methods for/from SuperClass/Interfaces
		//===============================================================

		void Awake() {
			Logo.alpha = 0;
		}

		void Start() {
		}
		
		// Update is called once per frame
		void Update () {
			if (fAge < 3) {
				fAge += Time.deltaTime;
				// Counting stops once fAge passes 3, so the load is requested only once; at fAge
				// 1.5 the alpha is 0.5.
				if (fAge > 3) {
					Application.LoadLevel("Lobby");
				}else if (fAge > 1) {
					Logo.alpha = fAge -1;
				}else {
				}
			}
		}
		
	}
}
