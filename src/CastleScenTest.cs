using UnityEngine;
using WallyAlDente.Json;


	public class CastleScenTest : MonoBehaviour
	{
		// Use this for initialization
		void Start ()
		{
				
		}
		
		// Update is called once per frame
		void Update ()
		{
				
		}

		void OnGUI ()
		{
			// Hides the object and schedules Active to turn it back on after three seconds.
			if (GUI.Button (new Rect (100, 100, 100, 50), "hide")) {
					gameObject.SetActive (false);
					this.Invoke ("Active", 3.0f);
				}

		}


		void Active ()
		{
				gameObject.SetActive (true);
		}
		
	}
