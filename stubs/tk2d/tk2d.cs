// A plain stand-in for 2D Toolkit's renderer parts, written from what src/ calls: a text mesh that keeps its text and
// scale for the host to read, and a sprite animator that is on or off.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Vector3 scale = new Vector3(1f, 1f, 1f);

	// the renderer would rebuild the mesh here
	public void Commit () { }
}

public class tk2dSpriteAnimator : Behaviour { }
