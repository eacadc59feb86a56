using UnityEngine;

namespace Controller
{
	public class AICtrl : MonoBehaviour {

		public AIMode[] aiMode;

		// Use this for initialization
		void Start () {
		
		}
		void OnEnable(){

		}

		void OnDisable(){

		}
		// Update is called once per frame
		void Update () {
		
		}

		/// <summary>
		/// aiNum must be from 0 to aiMode.Length - 1, otherwise this throws
		/// IndexOutOfRangeException.
		/// </summary>
		public AIMode returnAI(int aiNum){
			return aiMode[aiNum];
		}

	}
}
