namespace YouTube.Data.Utils
{
    /// <summary>
    /// What the app keeps of the controller window between two openings
    /// </summary>
    public class ControllerWincache
    {
    }
}
