/*
 * Holds the card table rows, which reset fills from string tables, and mirrors them through
 * GameData as JSON. On enable, a stored "first" of 1 (or none) saves the current rows. Any other
 * value overwrites the list from the stored JSON and rebuilds the Index lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardConfig : AbstractConfig
{
    [SerializeField]
    public List<CardInfo> _CardInfo;

    private Dictionary<int, CardInfo> _dict;

    string key = "CardConfig";

    public CardConfig()
    {
    }

    public override void reset(List<List<string>> data)
    {
        if (_CardInfo == null)
        {
            _CardInfo = new List<CardInfo>();
        }
        else
        {
            _CardInfo.Clear();
        }

        foreach (List<string> row in data)
        {
            _CardInfo.Add(CardInfo.Parse(row));
        }
    }

    public override void OnEnable()
    {
        int isTrue = GameData.Instance.GetInt("first", 1);

        bool first = isTrue == 1;

        if (!first)
        {
            if (_CardInfo != null)
            {
                _CardInfo.Clear();
            }
            string content = GameData.Instance.GetString(key, string.Empty);
            JsonUtility.FromJsonOverwrite(content, this);
            this.initDict();
        }
        else
        {
            // This branch skips initDict, so GetInfo builds the lookup on its first call.
            SaveData();
        }
    }

    public CardInfo GetInfo(int index)
    {
        if (_dict == null)
        {
            this.initDict();
        }
        // Throws KeyNotFoundException when no card has that Index.
        return _dict[index];
    }

    protected override void initDict()
    {
        if (_dict == null)
        {
            _dict = new Dictionary<int, CardInfo>();
        }
        else
        {
            _dict.Clear();
        }

        foreach (CardInfo info in _CardInfo)
        {
            // A repeated Index keeps the last row.
            _dict[info.Index] = info;
        }
    }

    //存储当前选择数据（关卡UI）
    public void SaveData()
    {
        // JsonUtility writes only serialized fields, so _CardInfo is stored while the private key
        // and the _dict lookup are not. SetString already calls Save before the explicit Save
        // below.
        GameData.Instance.SetString(key, JsonUtility.ToJson(this));
        GameData.Instance.Save();
    }

    protected override void generalList()
    {
    }
}
