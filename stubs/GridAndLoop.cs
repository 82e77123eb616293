// Replacement for GridAndLoop, a looping scroll grid for Unity's UI. Its children are the reused items, one itemSize
// apart along x. When the scroll view moves the grid, an item that leaves one end goes to the other, as long as the
// level it would show lies from 0 up to, not including, maxIndex, and onInitializeItem tells which level that is.
using UnityEngine;

public class GridAndLoop : MonoBehaviour
{
	public delegate void OnInitializeItem (GameObject item, int wrapIndex, int realIndex);
	public OnInitializeItem onInitializeItem;
	public int maxIndex;
	public float itemSize = 100f;

	void Update ()
	{
		int count = transform.childCount;
		for (int i = 0; i < count; i++) {
			Transform item = transform.GetChild (i);
			float x = item.localPosition.x + transform.localPosition.x;
			int shift = x < -itemSize ? count : x > (count - 1) * itemSize ? -count : 0;
			int realIndex = Mathf.RoundToInt (item.localPosition.x / itemSize) + shift;
			if (shift != 0 && realIndex >= 0 && realIndex < maxIndex) {
				item.localPosition = new Vector3 (realIndex * itemSize, item.localPosition.y, item.localPosition.z);
				if (onInitializeItem != null)
					onInitializeItem (item.gameObject, i, realIndex);
			}
		}
	}
}
