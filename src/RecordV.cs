/*
 * Shows one Record as a row of three text labels. The zero-based Pos becomes a one-based rank, so
 * Pos 0 reads "1. ".
 */
using UnityEngine.UI;
using UnityEngine;

public class RecordV : MonoBehaviour
{
    public GameObject TName;
    public GameObject TLevel;
    public GameObject TScore;
    public Record Rcrd;

    public void Init(Record r, int Pos)
    {
        Rcrd = r;
        TName.GetComponent<Text>().text = (Pos+1) + ". " + Rcrd.Name;
        TLevel.GetComponent<Text>().text = Rcrd.Level;
        TScore.GetComponent<Text>().text = Rcrd.Score;
    }
}
