namespace rallaLio.DataTemplates
{
    /// <summary>
    /// The view that shows the stream editor: the file picker it offers
    /// </summary>
    public class MainView
    {
        public FilePickerHelper FilePicker { get; } = new FilePickerHelper(App.MainWindow);
    }
}
