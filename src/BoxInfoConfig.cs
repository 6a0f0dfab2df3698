/*
 * Holds the box table rows and keeps them in step with GameData as JSON under its own key. On
 * enable it either saves the asset's current rows or replaces them with the stored copy, depending
 * on the stored "first" value. GetInfo then finds rows by Index through a dictionary built from
 * the list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BoxInfoConfig : AbstractConfig
{
    [SerializeField]
    public List<BoxInfo> _BoxInfo;

    private Dictionary<int, BoxInfo> _dict;

    string key = "BoxInfoConfig";

    public BoxInfoConfig()
    {
    }

    public override void reset(List<List<string>> data)
    {
        if (_BoxInfo == null)
        {
            _BoxInfo = new List<BoxInfo>();
        }
        else
        {
            _BoxInfo.Clear();
        }

        foreach (List<string> row in data)
        {
            _BoxInfo.Add(BoxInfo.Parse(row));
        }
    }

    public override void OnEnable()
    {
        // A missing "first" entry reads as 1, so storage where it was never set takes the save
        // branch.
        int isTrue = GameData.Instance.GetInt("first", 1);

        bool first = isTrue == 1;

        if (!first)
        {
            if (_BoxInfo != null)
            {
                // Clearing first matters because FromJsonOverwrite leaves fields absent from the
                // JSON untouched, so without it the asset rows would survive an empty stored copy.
                _BoxInfo.Clear();
            }
            string content = GameData.Instance.GetString(key, string.Empty);
            JsonUtility.FromJsonOverwrite(content, this);
            this.initDict();
        }
        else
        {
            SaveData();
        }
    }

    public BoxInfo GetInfo(int index)
    {
        if (_dict == null)
        {
            this.initDict();
        }
        // Throws KeyNotFoundException when no row has this Index.
        return _dict[index];
    }

    protected override void initDict()
    {
        if (_dict == null)
        {
            _dict = new Dictionary<int, BoxInfo>();
        }
        else
        {
            _dict.Clear();
        }
        foreach (BoxInfo info in _BoxInfo)
        {
            // When an Index repeats, the later row wins.
            _dict[info.Index] = info;
        }
    }

    //存储当前选择数据（关卡UI）
    public void SaveData()
    {
        GameData.Instance.SetString(key, JsonUtility.ToJson(this));
        GameData.Instance.Save();
    }

    protected override void generalList()
    {
    }
}
