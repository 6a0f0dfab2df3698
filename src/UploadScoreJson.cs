/*
 * Score upload payload, in which score is carried as a string, not a number.
 */
using UnityEngine;

public class UploadScoreJson {
    public int rpc;
    public string deviceID;
    public string score;

    public UploadScoreJson() {

    }
}
