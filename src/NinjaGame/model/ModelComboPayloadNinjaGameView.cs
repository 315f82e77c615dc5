namespace NinjaGame.model
{
    /// <summary>
    /// A finished combo: how many fruits it held and the points they were worth.
    /// </summary>
    public class ModelComboPayloadNinjaGameView
    {
        public int FruitsSlashed { get; set; }
        public int PointsAwarded { get; set; }
    }
}
