/*
 * Plain IDataModel record for one level. Several number-like values are held as strings:
 * SuccessCtrl compares colortype with "1" to "3" and builds sprite names from colortype and
 * cityid.
 */
using UnityEngine;

public class LevelDataModel : IDataModel 
{
    public int lv { get; set; }                     //关卡id

    public string cityname { get; set; }            //城市名字id

    public int parkingnum { get; set; }             //收费停车数量

    public string parkingrate { get; set; }         //常规车出现概率

    public string scenename { get; set; }           //场景名称

    /// <summary>
    /// SuccessCtrl hides the limit display when this is negative.
    /// </summary>
    public int limitcar { get; set; }               //关卡限制

    public int passmoney { get; set; }              //通过本关的奖励

    /// <summary>
    /// Passed unparsed to LotteryCtrl.OnInit when the win panel opens the lottery.
    /// </summary>
    public string probability { get; set; }         //出级车概率

    public string colortype { get; set; }           //上级车颜色类型

    public string cityid { get; set; }              //城市Id

    public override string ToString()
    {
        return string.Format("[LevelDataModel={0},{1},{2},{3},{4},{5},{6},{7},{8},{9}]", lv, cityname, parkingnum, parkingrate, scenename, limitcar, passmoney, probability, colortype,cityid);
    }

}
