/*
 * Switches the animator between state 2 for the entry animation and state 0 for idle.
 */
using UnityEngine;

public class StartViewMoneyUser : MonoBehaviour
{
    [Header("动画相关")]
    [SerializeField] 
    private GameObject _Fire;                                //火焰GO
    [SerializeField] 
    private Animator animator;

	//展示进场动画
	public void EnterGame() {
		animator.SetInteger("state",2);
    }

	//退回普通状态
	public void EnterNormal() {
		animator.SetInteger("state",0);
	}
}
