using UnityEngine;

namespace MainScene{
	public class LuckyBonus : MonoBehaviour
	{
		public UILabel _labelText;

		void Awake()
		{
		}
		
		// Use this for initialization
		void Start()
		{
			
		}
		
		// Update is called once per frame
		void Update()
		{
			
		}

		/// <summary>
		/// A missing label is ignored.
		/// </summary>
		public void SetText(string str){

			if(_labelText != null){
				_labelText.text = str;
			}
		}
	}
}
