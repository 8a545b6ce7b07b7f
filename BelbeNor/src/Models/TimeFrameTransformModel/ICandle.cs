namespace BelbeNor.Models.TimeFrameTransformModel
{
    /// <summary>
    /// Свеча, выводимая на график сканера
    /// </summary>
    public interface ICandle
    {
    }
}
