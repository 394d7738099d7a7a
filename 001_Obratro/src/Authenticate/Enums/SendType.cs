namespace Authenticate.Enums
{
    /// <summary>
    /// What a sent comment text does: a new comment, a reply, or an edit
    /// </summary>
    public enum SendType
    {
        None,
        Reply,
        Edit
    }
}
