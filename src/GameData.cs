/*
 * Persistent key/value store for ints and strings, kept in memory and written to PlayerPrefs as
 * one encrypted string. The constructor is reached lazily through Instance and decrypts and parses
 * that string. Set calls update a dictionary and then save the whole store, while Get calls read
 * memory only. SaveTime and GetTime bypass this store and use PlayerPrefs directly.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameData
{
    #region 内存数据操作与存储

    private Dictionary<string, int> _dictIntData;
    private Dictionary<string, string> _dictStrData;
    /// <summary>
    /// 数据加密/解密用密钥.
    /// </summary>
    private string _encryptKey;
	
	/// <summary>
	/// 是否需要保存
	/// </summary>
	private bool _needSave = false;

    /// <summary>
    /// PlayerPref中的关键字
    /// </summary>
    private const string _key = "GameData";

    /// <summary>
    /// INT、STRING分隔符
    /// </summary>
    private const string _bigDelimiter = "|*|";

    /// <summary>
    /// 名/值分隔符（key,Value）
    /// </summary>
    private const string _smallDelimiter = "|#|";

    private GameData()
    {
        // The key is the first eight characters of the device identifier, and Save encrypts with
        // the same key this load decrypts with.
        _encryptKey = SystemInfo.deviceUniqueIdentifier.Substring(0, 8);
        //Load
        string dataInPref = StringEncryption.DecryptDES(PlayerPrefs.GetString(_key, null), _encryptKey);
        _dictIntData = new Dictionary<string, int>();
        _dictStrData = new Dictionary<string, string>();

        if (!string.IsNullOrEmpty(dataInPref))
        {
            // Entries are joined by |*|, and each entry is type|#|key|#|value, with type 1 for
            // ints and 2 for strings. For example, an int lvl=0 and a string tag=abc give
            // 1|#|lvl|#|0|*|2|#|tag|#|abc.
            string[] lines = dataInPref.Split(new string[] { _bigDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in lines)
            {
                string[] keyValue = s.Split(new string[] { _smallDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                // Empty pieces are dropped by the split. An empty value, or a key or value
                // containing a delimiter, therefore does not yield three parts, and the entry is
                // skipped.
                if (keyValue.Length != 3)
                    continue;
                // int.Parse throws on a malformed number, and Add throws if a key repeats within
                // one type.
                if (keyValue[0] == "1") _dictIntData.Add(keyValue[1], int.Parse(keyValue[2]));
                else if (keyValue[0] == "2") _dictStrData.Add(keyValue[1], keyValue[2]);
            }
        }
    }
    /// <summary>
    /// 玩家数据单一实例
    /// </summary>
    public static GameData Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = new GameData();
            return s_Instance;
        }
    }
    private static GameData s_Instance = null;
    /// <summary>
    /// 保存玩家数据.
    /// </summary>
    public void Save()
    {
		// Only the Set methods set _needSave, so until one of them runs, Save writes nothing.
		if (!_needSave) {
			return;
		}
        string dataInPref = string.Empty; //用于保存到pref
        if (_dictIntData != null)
            foreach (var kv in _dictIntData)
            {
                if (!string.IsNullOrEmpty(dataInPref))
                    dataInPref += _bigDelimiter;
                // Int entries are written before string entries, and dictionary order decides the
                // order within each type.
                dataInPref += "1" + _smallDelimiter + kv.Key + _smallDelimiter + kv.Value;
            }
        if (_dictStrData != null)
            foreach (var kv in _dictStrData)
            {
                if (!string.IsNullOrEmpty(dataInPref))
                    dataInPref += _bigDelimiter;
                dataInPref += "2" + _smallDelimiter + kv.Key + _smallDelimiter + kv.Value;
            }
        string encrypted = StringEncryption.EncryptDES(dataInPref, _encryptKey);
        PlayerPrefs.SetString(_key, encrypted);
        PlayerPrefs.Save();
    }


    /// <summary>
    /// 设置Int数据.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public void SetInt(string key, int value)
    {
        if (_dictIntData.ContainsKey(key))
            _dictIntData[key] = value;
        else
            _dictIntData.Add(key, value);
		_needSave = true;
        // Every Set re-serializes and re-encrypts the whole store and flushes PlayerPrefs.
        Save();
    }
    /// <summary>
    /// 获取Int数据.
    /// </summary>
    /// <returns>The int.</returns>
    /// <param name="key">Key.</param>
    /// <param name="defaultValue">Default value.</param>
    public int GetInt(string key, int defaultValue = 0)
    {
        int value = defaultValue;
        if (_dictIntData.ContainsKey(key))
            value = _dictIntData[key];
        return value;
    }


    /// <summary>
    /// 设置string数据.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public void SetString(string key, string value)
    {
        if (_dictStrData.ContainsKey(key))
            _dictStrData[key] = value;
        else
            _dictStrData.Add(key, value);
		_needSave = true;
		Save();
    }
    /// <summary>
    /// 获取string数据.
    /// </summary>
    /// <returns>The string.</returns>
    /// <param name="key">Key.</param>
    /// <param name="defaultValue">Default value.</param>
    public string GetString(string key, string defaultValue)
    {
        string value = defaultValue;
        if (_dictStrData.ContainsKey(key))
            value = _dictStrData[key];
        return value;
    }

    /// <summary>
    /// 清除游戏数据.
    /// </summary>
    public void ClearData()
    {
        // DeleteAll also removes PlayerPrefs keys outside this store, such as the saved time.
        PlayerPrefs.DeleteAll();
        _dictIntData.Clear();
        _dictStrData.Clear();
    }

    /// <summary>
    /// 存入Bool
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void SetBool(string key, bool value)
    {
        // Bools live in the string dictionary as True or False, so GetString and GetBool share a
        // key.
        _dictStrData[key] = value.ToString();
        _needSave = true;
        Save();
    }

    /// <summary>
    /// 读取Bool
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    public bool GetBool(string key, bool defaultValue = false)
    {
        return GetBool2(key, defaultValue);
    }

    /// <summary>
    /// 读取Bool
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    public bool GetBool2(string key, bool defaultValue = false)
    {
        string valueInPref = null;
        if (_dictStrData.TryGetValue(key, out valueInPref))
        {
            // bool.Parse ignores case and throws if the stored string is neither true nor false.
            return bool.Parse(valueInPref);
        }
        return defaultValue;
    }
    #endregion

    #region 上次游戏时间
    public void SaveTime(string _myTime)
    {
        // Written straight to PlayerPrefs, unencrypted and outside the GameData store.
        PlayerPrefs.SetString(myTime, _myTime);
    }

    public string GetTime
    {
        get
        {
            // Returns an empty string when nothing has been saved.
            string _myTime = PlayerPrefs.GetString(myTime);
            return _myTime;
        }
    }

    private string myTime = "myTime";
    #endregion
}
