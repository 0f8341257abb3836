/*
 * Shows the first batCount small bats and hides the rest.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace LanreLio
{
	public class LevelControl : MonoBehaviour
	{
		public GameObject[] gameObjectsSmallBats;

		public void showSmallBats (int batCount)
		{
			for (int i = 0; i < gameObjectsSmallBats.Length; i++) {
				gameObjectsSmallBats [i].SetActive (false);
			}
			// batCount must not exceed gameObjectsSmallBats.Length.
			for (int j = 0; j < batCount; j++) {
				gameObjectsSmallBats [j].SetActive (true);
			}
		}
	}
}
