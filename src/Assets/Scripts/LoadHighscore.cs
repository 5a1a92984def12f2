using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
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
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new ScoreOnlyBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/GameData.dat", FileMode.Open);

            int score = (int)bf.Deserialize(file);
            file.Close();

            hsText.text = "Current Highscore:\n " + score.ToString();
        }

        else
        {
            hsText.text = "No Highscore Recorded";
        }
    }

    private sealed class ScoreOnlyBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(int).FullName)
            {
                return typeof(int);
            }
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }
}
