using UnityEngine;                  //for game properties like persistent datapath
using System;
using System.IO;                    //for file input / output for data
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;   //for converting to and from binary files

public class GameDataHandler : MonoBehaviour {

    //only lets the save data types through when reading a save file
    sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == typeof(GameData) || type == typeof(LevelData) || type == typeof(LevelData[]) || type == typeof(float[]))
            {
                return type;
            }
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }

    public void Save(GameData gData)                                                //save that data
    {
        BinaryFormatter bf = new BinaryFormatter();                                 //create binary converter as needed
        // FileMode.Create overwrites an existing save of the same name; Load builds the same path,
        // so Load(gData.name) reads it back.
        using FileStream file = File.Open(Application.persistentDataPath + "/" + gData.name + ".dat", FileMode.Create);  //open the new save data file in appropraiate place for platform and system named a certain thing
        bf.Serialize(file, gData);                                                  //turn the current gameData info into a binary file to be saved for later
        file.Close();                                                               //then wrap it up

        print("gamesaved");
    }

    public GameData Load(string name)               //load old data
    {
        if (File.Exists(Application.persistentDataPath + "/" + name + ".dat"))                                          //if there's already data
        {                                    
            BinaryFormatter bf = new BinaryFormatter();                                                                 //then let's convert it back to the gameData format from binary to we can use it
            // Set before Deserialize so every type in the stream goes through the binder.
            bf.Binder = new SaveDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/" + name + ".dat", FileMode.Open);          //open existing save game data file
            // A SerializationException from the binder is not caught here and reaches the caller.
            GameData gData = (GameData)bf.Deserialize(file);                                                            //desearialize it --convert binary into the gameData format
            file.Close();                                                                                               //then wrap it up

            return gData;
        }

        // A missing file yields fresh defaults, not null.
        return new GameData();          //otherwise return an empty data set for new data
    }

}
