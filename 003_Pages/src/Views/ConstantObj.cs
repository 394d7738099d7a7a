namespace uPlayer
{
    /// <summary>
    /// The labels of the favourite editor's buttons, which its click handler tells apart, and its two modes (the tags its callers pass)
    /// </summary>
    public static class ConstantObj
    {
        public const string LIBRARY_FILE_FOLDER = "Folder";
        public const string LIBRARY_FILE_SAVE = "Save";
        public const string LIBRARY_FILE_CANCEL = "Cancel";
        public const string LIBRARY_FILE_ADD = "AddToFavorites";
        public const string LIBRARY_FILE_EDIT = "EditFavorite";
    }
}
