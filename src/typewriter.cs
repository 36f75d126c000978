/*
 * Each time the object is enabled, reveals its Text component's content one character every 0.1
 * seconds.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class typewriter : MonoBehaviour
{

		private UnityEngine.UI.Text txt;
		private string story;

		public void OnEnable ()
		{


				txt = GetComponent<UnityEngine.UI.Text> ();

				// The story is captured only on the first enable, so re-enabling replays the full
				// text rather than a partly typed one.
				if (story == null)
						story = txt.text;

				txt.text = "";
				StartCoroutine ("PlayText");

		}

		IEnumerator PlayText ()
		{
				

				foreach (char c in story) {
						txt.text += c;
						yield return new WaitForSeconds (0.1f);

				}


		}

		


}
