/*
 * Layer numbers that Bullet compares with collider layers to choose its hit reaction.
 */
using UnityEngine;

public class Layer
{

    //塔的层
    public static int Pagoda=9;

    //道具宝石的层
    public static int Diamonds = 10;

    //道具宝箱的层
    public static int Box =11;

    //障碍物的层
    public static int Obstacle = 12;
    

}
