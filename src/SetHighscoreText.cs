/*
 * On Awake, shows the saved highscore rounded to two decimals, 0 if nothing loads, with trailing
 * zeros added to reach two places.
 */
using TMPro;
using UnityEngine;

public class SetHighscoreText : MonoBehaviour
{
    void Awake()
    {
        string str = (System.Math.Round(SaveLoadHighscore.LoadData("/Highscore.dat")?.highscore ?? 0f, 2)).ToString();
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
