using UnityEngine;
using UnityEngine.UI;

public class Scale : MonoBehaviour {
	// Shows energy 0..10 as the meter's fill.
	public void Change (int energy) {
		GetComponent<Image>().fillAmount = energy / 10f;
	}
}
