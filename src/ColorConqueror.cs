/*
 * Builds a random layout of circles split evenly between blue and red, then flips a circle's
 * colour on each click until one side owns them all. Start picks a table, sizes the grid from it,
 * counts its circles and instantiates circles and empty spacers in table order. switchCircle keeps
 * blueCircles and redCircles in step with the circles' colours and checks for a win.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorConqueror : CYFGame
{
    public static ColorConqueror instance;
    public GridLayoutGroup circlesTable;
    public GameObject ccCirclePrefab;

    private int totalCircles;
    private int blueCircles;
    private int redCircles;

    protected override void onAwake()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }

        instance = this;
    }
    
    /// <summary>
    /// Each table gives the grid's column count at index 0 and, from index 2 on, one grid slot per
    /// entry in order: 1 for a circle, 0 for an empty slot.
    /// </summary>
    private static int[] TABLE_1 = { 3, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
    private static int[] TABLE_2 = { 3, 4, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }; //Vertical Chunk
    private static int[] TABLE_3 = { 4, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }; //Horizontal Chunk
    private static int[] TABLE_4 = { 4, 4, 0, 1, 1, 0, 1, 1, 1, 1, 1, 1, 1, 1, 0, 1, 1, 0 };
    private static int[] TABLE_5 = { 4, 4, 1, 0, 0, 1, 0, 1, 1, 0, 0, 1, 1, 0, 1, 0, 0, 1 }; //Original X
    private static int[] TABLE_6 = { 4, 4, 1, 1, 1, 1, 1, 0, 0, 1, 1, 0, 0, 1, 1, 1, 1, 1 }; //Hollow Square

    private static int[][] tables = new int[][]
    {
        TABLE_1,
        TABLE_2,
        TABLE_3,
        TABLE_4,
        TABLE_5,
        TABLE_6
    };

    void Start()
    {

        int[] table = tables[Random.Range(0, tables.Length)];

        circlesTable.constraintCount = table[0];

        float ratio = 1920f / 1080f;
        float screenRatio = (float)Screen.width / Screen.height;
        // On screens wider than 16:9 the grid is shrunk by 1920 / screen width, e.g. 0.8 on a
        // screen 2400 pixels wide.
        if (screenRatio > ratio)
        {
            float scaler = 1920f / Screen.width;
            circlesTable.transform.localScale *= scaler;
        }

        for (int i = 2; i < table.Length; i++)
        {
            
            if (table[i] == 1)
            {
                totalCircles++;
            }
        }

        // Integer half, rounded down: 9 circles give 4.
        int totalCirclesDivided = totalCircles / 2;
        
        
        
        for (int i = 2; i < table.Length; i++)
        {
            
            if (table[i] == 1)
            {
                CCCircle c = Instantiate(ccCirclePrefab, circlesTable.transform).GetComponent<CCCircle>();
                int chosenCircle = Random.Range(0, 2);

                CYF.Player player;
                // Each colour is capped at the half; when the random pick's colour is full, the
                // other colour takes the circle. Red never exceeds the half, so an even count
                // splits exactly and an odd count gives blue the extra circle, e.g. 5 blue and 4
                // red for 9.
                if (chosenCircle == 0 && blueCircles < totalCirclesDivided)
                {
                    player = CYF.Player.BLUE;
                    blueCircles++;
                }
                else if (chosenCircle == 1 && redCircles < totalCirclesDivided)
                {
                    player = CYF.Player.RED;
                    redCircles++;
                }
                else if (redCircles == totalCirclesDivided)
                {
                    player = CYF.Player.BLUE;
                    blueCircles++;
                }
                else
                {
                    player = CYF.Player.RED;
                    redCircles++;
                }

                c.setPlayer(player);
            } else
            {
                // A bare RectTransform fills the grid slot so later circles keep their places;
                // SetParent with false keeps it in the grid's local space.
                new GameObject().AddComponent<RectTransform>().SetParent(circlesTable.transform, false);
            }
        }
          
    }


    public void switchCircle(CCCircle c)
    {
        if (!IsIngame())
        {
            return;
        }

        // Both counts change with the flip, so their sum stays totalCircles.
        if (c.getPlayer() == CYF.Player.BLUE)
        {
            c.setPlayer(CYF.Player.RED);
            blueCircles--;
            redCircles++;
        }
        else
        {
            c.setPlayer(CYF.Player.BLUE);
            blueCircles++;
            redCircles--;
        }

        // Pulses the circle to 110% and back over 0.2 s.
        jjAction.AddAction(c.gameObject, jjAction.Sequence(
                jjAction.ScaleTo(new Vector3(1.1f, 1.1f, 1f), 0.1f, jjAction.EaseType.Pow2),
                jjAction.ScaleTo(new Vector3(1.0f, 1.0f, 1f), 0.1f, jjAction.EaseType.Pow2)
            ));
        AudioManager.Instance.playSound("buttonclick");
        // A side wins once it holds every circle.
        if (blueCircles == totalCircles)
        {
            Win(CYF.Player.BLUE, 2f);
            AudioManager.Instance.playSound("correct");
        }
        else if (redCircles == totalCircles)
        {
            Win(CYF.Player.RED, 2f);
            AudioManager.Instance.playSound("correct");
        }
    }
}
