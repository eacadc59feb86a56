/*
 * Floating text effect. On enable, the text moves to the pivot's screen position, or back to its
 * Awake position, and optionally starts rotated. It then rises each frame, eases its rotation back
 * to zero, and after 0.4 s fades out until it deactivates itself. OnDisable restores full alpha
 * and resets the timer for reuse.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAnimate : MonoBehaviour {
	public Transform pivot;
	public bool rotate;
	public float speed;
	public float fadeSpeed;
	Color color;
	Vector3 startPos;

	float timer;
	float fadeDelay = 0.4f;
	
	void Awake(){
		startPos = transform.position;
	}
	
	void OnEnable(){
		color = GetComponent<Text>().color;
		if(pivot != null)
			transform.position = Camera.main.WorldToScreenPoint(pivot.position);
		else{
			transform.position = startPos;
		}
		
		if(rotate){
			transform.eulerAngles = new Vector3(0, 0, -179);
		}
	}

	void OnDisable(){
		color.a = 1;
		GetComponent<Text>().color = color;
		timer = 0;
	}
	
	void Update(){
		timer += Time.deltaTime;
		
		if(timer > fadeDelay){
			if(color.a > 0.01f){
				// The fade is applied per frame: a fadeSpeed of 2 removes 0.02 alpha each frame,
				// about 50 frames from opaque.
				color.a -= 0.01f * fadeSpeed;
				GetComponent<Text>().color = color;
			}else{
				gameObject.SetActive(false);
			}
		}

		transform.position += new Vector3(0, Time.deltaTime*100 * speed, 0);
		
		if(rotate){
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 10);
		}
	}
}
