/*
 * Displays a count capped at an upper limit, hiding its own GameObject whenever the capped count
 * is zero or below.
 */
using UnityEngine;

namespace MainScene
{
	public class Badge : MonoBehaviour
	{
		public UILabel _labelBadge = null;

		private int _num = 0;

		private int _max = int.MaxValue;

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

		public void SetMax(int max)
		{
			_max = max;
		}

		public void SetNum(int num)
		{
			_num = num;

			// SetMax does not re-cap the stored count; a new limit takes effect on the next SetNum
			// or Add.
			if(_num > _max){
				_num = _max;
			}

			transform.gameObject.SetActive(_num > 0);
		
			if(_labelBadge != null){
				_labelBadge.text = _num.ToString();	
			}
		}

		public void Add(int add)
		{
			SetNum(_num + add);
		}
	}
}
