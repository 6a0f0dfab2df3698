/*
 * Sends JSON requests to url. On Start it logs in: Login packs the device, avatar and nickname
 * fields into an object under "data" with LitJson and runs Send as a coroutine. Send POSTs the
 * body and, on HTTP 200, hands the response text to the given callback. LoginReceiver then reads
 * the returned fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using LitJson;
using System;

public class Net : MonoBehaviour
{
    /// <summary> 设备ID </summary>
    [Header("设备ID")]
    public string deviceID = "-1";
    /// <summary> 头像ID </summary>
    [Header("头像ID")]
    public string avatarID = "-1";
    /// <summary> 用户ID </summary>
    [Header("用户ID")]
    public string nickName = "-1";

    public string url = "https://api.rankserver.example/ranks/";

    /// <summary> 实例化 </summary>
    public static Net _Instance;

    /// <summary>
    /// Receives the response body as text.
    /// </summary>
    public delegate void WebRequestBack(string ssid);

    private WebRequestBack onReceiver;

    private void Awake()
    {
        _Instance = this;
    }

    private void OnEnable()
    {
    }

    void Start()
    {
        Login();
    }

    public IEnumerator Send(string json, WebRequestBack receiver)
    {
        onReceiver = receiver;

        using UnityWebRequest request = new UnityWebRequest(url, "POST");

        // The JSON is encoded with the platform default encoding and sent raw as the POST body.
        byte[] postBytes = Encoding.Default.GetBytes(json);
        request.uploadHandler = new UploadHandlerRaw(postBytes);
        request.downloadHandler = new DownloadHandlerBuffer();

        //”Content-Type“表示要发送的消息主体的类型、MIME类型文件扩展名，指明了内容类型
        request.SetRequestHeader("Content-Type", "application/json");
        request.SetRequestHeader("CLEARANCE", "<CLEARANCE_TOKEN>"); //通讯

        yield return request.SendWebRequest();
        // Only status 200 reaches the callback; any other code, including other 2xx codes, just
        // logs an error.
        if (request.responseCode == 200)
        {
            //已经联网
            //网络且正确下载
            string res = request.downloadHandler.text;
            if (onReceiver != null)
            {
                onReceiver(res);
            }
        }
        else
        {
            Debug.LogError("错误..");
        }
    }

    public void Login()
    {
        LoginJson loginJson = new LoginJson();
        loginJson.rpc = (int)RPC.Login;
        loginJson.deviceID = deviceID;
        loginJson.avatarID = avatarID;
        loginJson.nickName = nickName;

        Dictionary<string, LoginJson> dics = new Dictionary<string, LoginJson>();
        dics.Add("data", loginJson);
        // Gives an object whose single data member holds the LoginJson fields, including rpc as
        // the integer value of RPC.Login.
        string json = JsonMapper.ToJson(dics);

        StartCoroutine(Send(json, LoginReceiver));
    }

    public void LoginReceiver(string str)
    {
        // Expects the body to be an object whose data member holds avatarID, deviceID, nickName,
        // score and rankIndex.
        JsonData jsonData = JsonMapper.ToObject(str);
        JsonData data = jsonData["data"].ToString();
        JsonData avatarID = jsonData["data"]["avatarID"];
        JsonData deviceID = jsonData["data"]["deviceID"];
        JsonData nickName = jsonData["data"]["nickName"];
        JsonData score = jsonData["data"]["score"];
        JsonData rankIndex = jsonData["data"]["rankIndex"];
        if (data != null)
        {

        }
    }
}
