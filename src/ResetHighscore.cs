/*
 * Zeroes both scores on the settings object's Highscore component and at once writes them to
 * Highscore.dat, so the reset persists.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetHighscore : MonoBehaviour
{
    public GameObject settingsController;

    public void Reset(){
        settingsController.GetComponent<Highscore>().setValues(0f, 0f);
        SaveLoadHighscore.SaveData(settingsController.GetComponent<Highscore>(), "/Highscore.dat");
    }
}
