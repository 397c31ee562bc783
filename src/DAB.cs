/*
 * Builds a TABLE_SIZE by TABLE_SIZE grid of Dot objects under table when the game wakes, and on
 * screens wider than 16:9 resizes the grid cells to fit the table's height.
 */
using UnityEngine;
using UnityEngine.UI;

public class DAB : CYFGame
{
	public static DAB instance;
	public GameObject dotPrefab;
	public Transform table;
	public const int TABLE_SIZE = 6;
	public Dot[,] dots;

	/// <summary>
	/// Runs from CYFGame.Awake after the windows exist. A previous DAB held in instance is
	/// destroyed, so the static field points at this scene's board.
	/// </summary>
	protected override void onAwake()
	{
		if(instance != null)
		{
			Destroy(instance.gameObject);
		}
		instance = this;
		// (6 - 1)^2 = 25, the number of cells enclosed by a 6 by 6 grid of dots.
		scoreSystem.setMaxScore((int)Mathf.Pow(TABLE_SIZE - 1, 2));

		dots = new Dot[TABLE_SIZE, TABLE_SIZE];
		
		for(int i = 0; i < TABLE_SIZE; i++)
		{
			for(int j = 0; j < TABLE_SIZE; j ++)
			{
				// Children are added row by row with i as the outer loop, and each dot stores its
				// indices so it matches dots[i, j].
				Dot dot = Instantiate(dotPrefab, table).GetComponent<Dot>();
				dot.i = i;
				dot.j = j;
				// Dots on the last row hide their bottom edge and dots on the last column hide
				// their right edge, since no dot lies beyond them.
				if(i == TABLE_SIZE - 1)
				{
					dot.bottom.gameObject.SetActive(false);
				}
				if(j == TABLE_SIZE - 1)
				{
					dot.right.gameObject.SetActive(false);
				}
				dots[i, j] = dot;
			}
		}
	}

	void Start()
	{
		float gameRes = 16.0f / 9.0f;
		float screenRes = (float)Screen.width / Screen.height;
		if(screenRes > gameRes)
		{
			GridLayoutGroup grid = table.GetComponent<GridLayoutGroup>();
			// Example: a table 880 units high gives (880 + 20) / 6 = 150 per cell.
			float dotSpace = (table.GetComponent<RectTransform>().rect.height + 20f) / TABLE_SIZE;
			grid.cellSize = new Vector3(dotSpace, dotSpace);
		}
	}
}
