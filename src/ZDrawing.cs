using UnityEngine;

// caption at the bottom of the player's viewport
public class ZDrawing : MonoBehaviour
{
	private GUIText subtitle;

	void Awake()
	{
		subtitle = new GameObject("subtitle").AddComponent<GUIText>();
		subtitle.anchor = TextAnchor.LowerCenter;
		subtitle.alignment = TextAlignment.Center;
		setViewPortRect(0.0f, 0.0f, 1.0f, 1.0f);
	}

	public void Subtitle(string caption)
	{
		subtitle.text = caption;
	}

	// bottom centre of the viewport (normalized screen coordinates)
	public void setViewPortRect(float x, float y, float width, float height)
	{
		subtitle.transform.position = new Vector3(x + width / 2, y, 0.0f);
	}
}
