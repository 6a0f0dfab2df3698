/*
 * Login request payload that Net serializes under a data key.
 */
using UnityEngine;

public class LoginJson {
    public int rpc;
    public string deviceID;
    public string avatarID;
    public string nickName;

    public LoginJson() {

    }
}
