/*
 * Describes one track piece for LevelController: its type, its allowed successor types and its run
 * length. When tileGround is set, Awake replaces tileLength with the ground mesh's larger scaled z
 * or x extent.
 */
using UnityEngine;

public class LevelTile : MonoBehaviour
{
	public float tileLength;
	public MeshFilter tileGround;
	public int tileType;
	public int[] nextTileTypes;
	public int minRepeat;
	public int maxRepeat;
	public float lightProbeZOffset;

	private void Awake ()
	{
		if (this.tileGround != null) {
			this.tileLength = Mathf.Max (this.tileGround.sharedMesh.bounds.size.z * this.tileGround.transform.localScale.z * base.transform.localScale.z, this.tileGround.sharedMesh.bounds.size.x * this.tileGround.transform.localScale.x * base.transform.localScale.x);
		}
	}
}
