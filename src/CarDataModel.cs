/*
 * Plain IDataModel record of eight integer car attributes. WinPanelCtrl looks a model up by car
 * id, picks valuenum or addnum as the reward depending on ownership, and draws sizelevel and
 * speedlevel as rows of markers.
 */
using UnityEngine;

public class CarDataModel : IDataModel 
{

    public int id { get; set; }                 //车辆id

    public int carnameid  { get; set; }         //车辆名字

    public int valuenum { get; set; }           //车辆值

    public int addnum { get; set; }             //车辆重复时，返回的值

    public int sizelevel { get; set; }          //车辆大小

    public int speedlevel { get; set; }         //车辆加速度

    public int mass { get; set; }               //车辆质量

    public int cargrade { get; set; }           //车辆档次

    /// <summary>
    /// Prints values by position only, in declaration order, with no field names.
    /// </summary>
    public override string ToString()
    {
        return string.Format("[CarDataModel={0},{1},{2},{3},{4},{5},{6},{7}]", id, carnameid, valuenum, addnum, sizelevel, speedlevel, mass, cargrade);
    }

}
