/*
 * Shows the child objects of the picture root one at a time and switches to OrderResultScene after
 * the last one, or at once when skip is pressed. Start hides every child and then shows the first,
 * so the root needs at least one child.
 */
using UnityEngine;

namespace OrderConfirmChefScene
{
	public class OrderConfirmChefScene : Game.SceneRoot
	{
		public GameObject	_pictureRootObject;

		GameObject[]	_pictureObjects;

		int	_showPictureIndex = 0;

		private void Start()
		{
			base.Start();
			_pictureObjects = new GameObject[_pictureRootObject.transform.childCount];

			int i = 0;
			foreach (Transform childTransform in _pictureRootObject.transform)
			{
				_pictureObjects[i] = childTransform.gameObject;
				_pictureObjects[i].SetActive(false);
				i++;
			}

			_pictureObjects[0].SetActive(true);
		}

		public void OnClickButtonFullScreen()
		{
			// With three pictures, the scene changes on the click made while index 2 is shown.
			if (_showPictureIndex >= (_pictureObjects.Length - 1))
			{
				Evlalin.SceneManager sceneMng = Evlalin.SceneManager.GetInstance();
				sceneMng.ChangeScene("OrderResultScene");
			}
			else
			{
				++_showPictureIndex;
				_pictureObjects[_showPictureIndex-1].SetActive(false);
				_pictureObjects[_showPictureIndex  ].SetActive(true);
			}
		}

		public void OnClickButtonSkip()
		{
			Evlalin.SceneManager sceneMng = Evlalin.SceneManager.GetInstance();
			sceneMng.ChangeScene("OrderResultScene");
		}
	}
}
