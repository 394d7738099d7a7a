using Microsoft.UI.Xaml.Controls;
using System;

namespace rallaLio.UserControls
{
    /// <summary>
    /// What a text input asks for: its header, name, placeholder and the kind of text
    /// </summary>
    public class InputTextDialogModel
    {
        public enum InputTextDialogEntry
        {
            UrlEntry
        }

        public String Header { get; }

        public String InputName { get; }

        public String PlaceholderText { get; }

        public InputTextDialogEntry Entry { get; }

        public InputTextDialogModel(String header, String inputName, String placeholderText, InputTextDialogEntry entry)
        {
            Header = header;
            InputName = inputName;
            PlaceholderText = placeholderText;
            Entry = entry;
        }
    }

    /// <summary>
    /// The text input of a dialog
    /// </summary>
    public sealed class InputTextDialog : UserControl
    {
        public InputTextDialog(InputTextDialogModel model)
        {
            Content = new TextBox
            {
                Header = model.Header,
                Name = model.InputName,
                PlaceholderText = model.PlaceholderText
            };
        }
    }
}
