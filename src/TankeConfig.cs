/*
 * Holds the TankeInfo rows. reset rebuilds them from string tables, OnEnable syncs them with
 * GameData under the key TankeConfig, and GetInfo finds a row by Index through a lazily built
 * dictionary.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TankeConfig : AbstractConfig
{
    [SerializeField]
    public List<TankeInfo> _TankeInfo;

    private Dictionary<int, TankeInfo> _dict;

    string key = "TankeConfig";

    public TankeConfig()
    {
    }

    public override void reset(List<List<string>> data)
    {
        if (_TankeInfo == null)
        {
            _TankeInfo = new List<TankeInfo>();
        }
        else
        {
            _TankeInfo.Clear();
        }

        foreach (List<string> row in data)
        {
            _TankeInfo.Add(TankeInfo.Parse(row));
        }
    }

    public override void OnEnable()
    {
        int isTrue = GameData.Instance.GetInt("first", 1);

        bool first = isTrue == 1;

        // Any stored "first" other than 1 loads: the list is cleared, overwritten from the stored
        // JSON and indexed. With 1 or no entry, the current rows are saved instead.
        if (!first)
        {
            if (_TankeInfo != null)
            {
                _TankeInfo.Clear();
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

    public TankeInfo GetInfo(int index)
    {
        if (_dict == null)
        {
            this.initDict();
        }
        // Throws KeyNotFoundException for an Index not in the list.
        return _dict[index];
    }

    protected override void initDict()
    {
        if (_dict == null)
        {
            _dict = new Dictionary<int, TankeInfo>();
        }
        else
        {
            _dict.Clear();
        }
        foreach (TankeInfo info in _TankeInfo)
        {
            // With duplicate Index values, the later row wins.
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
