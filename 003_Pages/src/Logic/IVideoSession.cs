namespace rallaLio.Logic
{
    /// <summary>
    /// What one player window plays, and how
    /// </summary>
    public interface IVideoSession
    {
    }
}
