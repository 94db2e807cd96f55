/*
 * Floating "+N" score popup. Init sets the text and puts it on the left in green for side 0, or on
 * the right in red for any other side. Update then lifts it 10 units a frame and destroys it once
 * it has risen past 400.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddScore : MonoBehaviour {

	public GameObject TextS;

	static Vector4	Red = new Vector4(1f, .4f, .4f, 1f),
					Green = new Vector4(.4f, 1f, .4f, 1f);
	static Vector3	Left = new Vector3(-400, 0, 0),
					Right =  new Vector3(400, 0, 0),
					TLeft = new Vector3(220, 0, 0),
					TRight =  new Vector3(-220, 0, 0);
	// Use this for initialization
	public void Init(string t, int p) {
		TextS.GetComponent<Text>().text = t;
		if (p == 0) {
			TextS.transform.localPosition = TLeft;
			TextS.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
			TextS.GetComponent<Text>().color = Green;
			transform.localPosition = Left;
		} else {
			TextS.transform.localPosition = TRight;
			TextS.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
			TextS.GetComponent<Text>().color = Red;
			transform.localPosition = Right;
		}		
	}
	
	// Update is called once per frame
	void Update () {
		// The check uses the position from before this frame's move, so the object still spends
		// one frame above 400.
		Vector3 tPos = transform.localPosition;
		transform.localPosition = new Vector3(tPos.x, tPos.y + 10, tPos.z);
		if (tPos.y > 400) {
			Destroy(gameObject);
			Destroy(this);
		}
	}
}
