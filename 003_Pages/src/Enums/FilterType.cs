namespace rallaLio.Enums
{
    /// <summary>
    /// What a radio filter narrows the stations by: their country or their genre
    /// </summary>
    public enum FilterType
    {
        Country,
        Genre
    }
}
