/*
 * Keeps one GameSaveManager through a static instance. SaveGame makes sure a save folder exists
 * under persistentDataPath and logs that path.
 */
using UnityEngine;
using System.IO;

public class GameSaveManager : MonoBehaviour
{
    public static GameSaveManager instance;
    private void Awake()
    {
        if (instance != null)
        {
            // Only the duplicate component is destroyed. Its GameObject stays.
            Destroy(this);
            return;
        }
        instance = this;
    }
    public void SaveGame()
    {
        if (!Directory.Exists(Application.persistentDataPath + "/game_SaveData"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/game_SaveData");
        }
        Debug.Log(Application.persistentDataPath);


    }


}
