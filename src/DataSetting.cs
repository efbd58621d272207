using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One level of the table: from score on, these speeds, distances and chances apply.
/// </summary>
[Serializable]
public class LevelData
{
    public float score;
    public float maxspeed;
    public float car2carDis;
    public float disPlayerBeginTurn;
    public float probabilityonecars;
    public float probabilitytwocars;
    public float relativeVelocity;
    public float probabilitysmallcar;
    public float probabilitybigcar;
    public float changecar;
    public float changebigcar;
}

/// <summary>
/// The level table, read from Resources/DataSetting: a header line of LevelData names, then one
/// line of values per level.
/// </summary>
public class DataSetting : MonoBehaviour
{
    private static DataSetting _instance;
    public static DataSetting Instance
    {
        get { return _instance; }
    }

    public string tableName = "DataSetting";
    public LevelData[] dataList;

    void Awake()
    {
        _instance = this;
        string[] lines = Resources.Load<TextAsset>(tableName).text.Trim().Split('\n');
        string[] names = lines[0].Trim().Split(',');
        dataList = new LevelData[lines.Length - 1];
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = lines[i].Trim().Split(',');
            dataList[i - 1] = new LevelData();
            for (int j = 0; j < names.Length; j++)
            {
                typeof(LevelData).GetField(names[j]).SetValue(dataList[i - 1], float.Parse(values[j], CultureInfo.InvariantCulture));
            }
        }
    }
}
