namespace MELDENEX.ElegantCar
{
    /// <summary>
    /// Gift box a produced car opens from: red (free car), green (lucky car), yellow (mystery car).
    /// </summary>
    public enum CarBoxType
    {
        Red,
        Green,
        Yellow
    }
}
