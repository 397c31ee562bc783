/*
 * Forwards a click on a column button to FourInARow.addDisc with this column's index i.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColumnPrefab : MonoBehaviour
{

    public int i;
    public int discCount;

    private void Start()
    {
        this.GetComponent<Button>().onClick.AddListener(onClick);
    }

    private void onClick()
    {
        if (!FourInARow.instance.IsIngame())
        {
            return;
        }

        // A column accepts a disc only while discCount is below 5; discCount is not changed here.
        if (discCount < 5)
        {
            FourInARow.instance.addDisc(i);
        }
    }

}
