using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The flag, CG and replay tables (Resources Data/flag, Data/cg, Data/replay). Row 0 of each is
/// its header.
/// </summary>
public class CSVDataManager
{
    private static CSVDataManager _instance;
    public static CSVDataManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CSVDataManager();
            }
            return _instance;
        }
    }

    public List<List<string>> listFlag;
    public List<List<string>> listCg;
    public List<List<string>> listReplay;

    private CSVDataManager()
    {
        listFlag = Load("Data/flag");
        listCg = Load("Data/cg");
        listReplay = Load("Data/replay");
    }

    private static List<List<string>> Load(string path)
    {
        return CSVReader.ParseCSV(Resources.Load<TextAsset>(path).text);
    }
}
