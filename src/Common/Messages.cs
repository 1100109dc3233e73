namespace Amazon.Fuel.Common.Messages
{
    /// <summary>
    /// Published on the hub by the host when it shuts down.
    /// </summary>
    public class FuelShutdownMessage
    {
    }
}
