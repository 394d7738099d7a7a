namespace rallaLio.Pages
{
    /// <summary>
    /// A page that loads its item again
    /// </summary>
    public interface IReloadPage
    {
        void Reload();
    }
}
