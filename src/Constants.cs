/*
 * Shared enums and a config interface used across the game. DlgId values are also used as indexes
 * into UI.DlgList, so the order of that enum must match the order of the dialogs in that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public enum AudioId
{
    JumpAudio,
    CollectAudio,
    FallGroundAudio,
    RunAudio,
    DieAudio,
    EatCoin
}
public enum CameraMode
{
	Normal,
	Pursue,
	Result
}
public enum DlgId
{
	/// <summary>
	/// NoDlg is -1, so MainDlg starts at 0. Passing NoDlg to UI.ShowDlg matches no index, so every
	/// dialog is hidden.
	/// </summary>
	NoDlg = -1,
	MainDlg,
	ResultDlg,
	RunIngDlg,
	InSituReviveDlg,
	ShopDlg,
	SetDlg,
}
public enum GiftNode
{
    GiftNode_Main,//首页页的礼包
    GiftNode_LackEnergy,//缺少能量通知购买
    mGiftNode_GameTiLiNo,//某次游戏没有体力
    mGiftNode_Exit,//上次退出去的页面
}
public interface IConfig
{
    void resetData(List<List<string>> data);
}
public enum ItemColor
{
    Blue,
    Red,
    Black
};
[System.Serializable]
public enum RPC
{
    Login = 101,
    UploadMaxScore = 201,
    WorldRankings = 301
}
public enum RoadClipType
{
    UpDownMove,//格子中上下运动
    FowardBackMove,//格子中前后运动
    Rotate//格子中旋转
};
public enum RoadType
{
    Normal,
    Die
};
public enum WindowId
{
	MainWindow,
	GameWindow,
	ResultWindow,
	SelectWindow,
    RewardWindow
}
