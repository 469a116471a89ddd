/*
 * Keeps one save in the static SaveFile, read from and written to "save.save" under
 * Application.persistentDataPath with BinaryFormatter. LoadGame reads the file when it exists and
 * otherwise calls SaveGame, which creates a default SaveFile and writes it, so SaveFile is set
 * when LoadGame returns. GameController calls LoadGame itself when SaveFile is still null.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

public class SaveLoad : MonoBehaviour
{
    public static SaveLoad instance;

    public static SaveFile SaveFile;


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else if (instance != this)
        {
            Destroy(gameObject);
            // Returning keeps the discarded copy from loading the file again.
            return;
        }
        LoadGame();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static void LoadGame()
    {
        if (File.Exists(Application.persistentDataPath + "/save.save"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/save.save", FileMode.Open);
            SaveFile = (SaveFile)bf.Deserialize(file);
            file.Close();
        }
        else
        {
            SaveGame();
        }
        Debug.Log("Gold: " + SaveFile.Gold);
        Debug.Log("Renown: " + SaveFile.Renown);
    }

    public static void SaveGame()
    {
        FileStream file;
        // A null SaveFile means no save yet, so a new default object is created together with a
        // new file.
        if (SaveFile == null)
        {
            SaveFile = CreateSave();
            file = File.Create(Application.persistentDataPath + "/save.save");
        } else
        {
            file = File.OpenWrite(Application.persistentDataPath + "/save.save");
        }
        BinaryFormatter bf = new BinaryFormatter();
        
        bf.Serialize(file, SaveFile);
        file.Close();
    }

    private static SaveFile CreateSave()
    {
        return new SaveFile();
    }
}
