namespace uPlayer.Enums
{
    /// <summary>
    /// The kind of a question put to the user
    /// </summary>
    public enum DialogQuestionType
    {
        /// <summary>
        /// Stored as numbers, Information is 0 and Question 1, so keep this order.
        /// </summary>
        Information,
        Question
    }
}
