/*
 * On Awake, shows the saved latest score rounded to two decimals, using 0 when loading returns
 * null, padded to two decimal places.
 */
using TMPro;
using UnityEngine;

public class SetCurrentScoreText : MonoBehaviour
{
    void Awake()
    {
        string str = (System.Math.Round(SaveLoadHighscore.LoadData("/Highscore.dat")?.latestScore ?? 0f, 2)).ToString();
        // For example, 4 has no "." and becomes "4.00", while 3.5 gains one "0" to read "3.50".
        if (str.Split(new[]{"."},System.StringSplitOptions.None).Length == 1){
            str = str + ".00";
        }
        else {
            while (str.Split(new[]{"."},System.StringSplitOptions.None)[1].Length < 2){
                str = str + "0";
            }
        }
        GetComponent<TextMeshProUGUI>().text = str;
    }
}
