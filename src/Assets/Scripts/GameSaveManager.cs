/*
 * Saves the player's held items to storage.txt in Application.persistentDataPath, one "name,count"
 * line per ItemInfo. Awake exposes the component through the static instance field.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameSaveManager : MonoBehaviour
{
    public static GameSaveManager instance;

    private void Awake()
    {
        instance = this;
    }

    //保存持有物品：每行一个物品名称和数量
    public void SaveGame()
    {
        List<string> lines = new List<string>();
        foreach (ItemInfo info in Person.GetInstance().storageList)
            lines.Add(info.item.name + "," + info.num);
        // Creates the folder first so that WriteAllLines has a directory to write into.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(Path.Combine(Application.persistentDataPath, "storage.txt"), lines);
    }
}
