/*
 * At scene start, fills the HighscoreText label with the highscore stored as a 32-bit integer in
 * GameData.dat under the persistent data path, or with a fallback message if no file exists.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class LoadHighscore : MonoBehaviour {

    private Text hsText;

    // Use this for initialization
    void Start()
    {

        hsText = GameObject.Find("HighscoreText").GetComponent<Text>();

        if (File.Exists(Application.persistentDataPath + "/GameData.dat"))
        {
            FileStream file = File.Open(Application.persistentDataPath + "/GameData.dat", FileMode.Open);
            BinaryReader reader = new BinaryReader(file);

            // Only the first four bytes are read; a shorter file makes this throw.
            int score = reader.ReadInt32();
            file.Close();

            hsText.text = "Current Highscore:\n " + score.ToString();
        }

        else
        {
            hsText.text = "No Highscore Recorded";
        }
    }
}
