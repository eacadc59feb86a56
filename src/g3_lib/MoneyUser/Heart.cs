/*
 * A heart icon whose On and Off methods only show or hide the assigned on-sprite object, leaving
 * the off-sprite object as it is.
 */
using UnityEngine;
using UnityEngine.UI;
namespace g3_lib.MoneyUser
{
		public class Heart:MonoBehaviour
		{
				[SerializeField]
				private GameObject _onSprite;
				[SerializeField]
				private GameObject _offSprite;

				public Heart ()
				{
						
				}

				public void On ()
				{
						_onSprite.SetActive (true);
						
				}

				public void Off ()
				{
						_onSprite.SetActive (false);
						
				}
		}
}
