using UnityEngine;

/// <summary>
/// Spreads frosting where the tool's brush passes over this widget (while their colliders touch,
/// as ScreenshotEraser does). Coverage is kept on a grid of cellSize cells over the widget, centre
/// pivot; each frame marks the cells within brushSize of the brush. Once percentageToComplete of
/// the cells are covered it tells the FrostingSequence (on "FrostingSetup") the layer is spread.
/// </summary>
public class FrostingSpreader : MonoBehaviour
{
	public int brushSize = 25;
	public GameObject brush;
	public float percentageToComplete = 0.85f;
	const float cellSize = 10f;

	bool touching;
	bool done;
	bool[,] painted;
	int paintedCount;

	void OnEnable()
	{
		touching = false;
		done = false;
		painted = null;
		paintedCount = 0;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == brush)
			touching = true;
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject == brush)
			touching = false;
	}

	void Update()
	{
		if (!touching || done)
			return;

		UIWidget area = GetComponent<UIWidget>();
		if (painted == null)
			painted = new bool[Mathf.Max(1, Mathf.CeilToInt(area.width / cellSize)), Mathf.Max(1, Mathf.CeilToInt(area.height / cellSize))];
		int cols = painted.GetLength(0), rows = painted.GetLength(1);

		Vector3 p = transform.InverseTransformPoint(brush.transform.position);
		for (int x = 0; x < cols; x++)
		{
			for (int y = 0; y < rows; y++)
			{
				float dx = (x + 0.5f) * cellSize - area.width / 2f - p.x;
				float dy = (y + 0.5f) * cellSize - area.height / 2f - p.y;
				if (!painted[x, y] && dx * dx + dy * dy <= brushSize * brushSize)
				{
					painted[x, y] = true;
					paintedCount++;
				}
			}
		}

		if (paintedCount >= percentageToComplete * cols * rows)
		{
			done = true;
			GameObject.Find("FrostingSetup").GetComponent<FrostingSequence>().FrostingLayerSpread();
		}
	}
}
